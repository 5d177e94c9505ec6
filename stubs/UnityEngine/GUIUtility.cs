// Stand-in for the Unity engine: GUI helpers; scaling and rotating change nothing, points convert with the group offsets.
namespace UnityEngine
{
	public static class GUIUtility
	{
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) { }
		public static void RotateAroundPivot(float angle, Vector2 pivot) { }
		public static Vector2 GUIToScreenPoint(Vector2 p) { return new Vector2(p.x + GUI.offset.x, p.y + GUI.offset.y); }
		public static Vector2 ScreenToGUIPoint(Vector2 p) { return new Vector2(p.x - GUI.offset.x, p.y - GUI.offset.y); }
	}
}
