// Stand-in for the Unity engine: one IMGUI control drawn in a frame (not a Unity type; the host lists them).
// rect: screen rect in GUI coordinates (from the top left) after groups, scroll views, areas and windows.
// text: the content's text, else its tooltip, else its image's name ("" when none); TextField/TextArea their
// current text (PasswordField masked); sliders/scrollbars their value. A Toggle (also each cell of a
// Toolbar/SelectionGrid, recorded as a Toggle) appends its value after this frame: " [x]" on, " [ ]" off.
namespace UnityEngine
{
	public class GUIRecord
	{
		public string kind;
		public Rect rect;
		public string text;
		public bool enabled;
	}
}
