// Stand-in for the Unity engine: a named control style; it draws nothing, CalcSize gives 7 px a character plus 10 by 20.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class RectOffset
	{
		public int left, right, top, bottom;

		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}

	public class GUIStyle
	{
		static GUIStyle s_None = new GUIStyle();
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState(), onActive = new GUIStyleState();
		public RectOffset border = new RectOffset(), padding = new RectOffset(), margin = new RectOffset();
		public int fontSize;
		public TextAnchor alignment;
		public bool wordWrap, stretchWidth = true, stretchHeight;
		public float fixedWidth, fixedHeight;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			// The state and offset objects are shared with the source, so changing the copy's
			// normal.textColor also changes the source's; Unity's copy is independent.
			foreach (System.Reflection.FieldInfo f in typeof(GUIStyle).GetFields()) f.SetValue(this, f.GetValue(other));
		}

		public static GUIStyle none { get { return s_None; } }

		public static implicit operator GUIStyle(string name) { return GUI.skin.GetStyle(name); }

		public Vector2 CalcSize(GUIContent c)
		{
			string text = c != null && c.text != null ? c.text : "";
			return new Vector2(fixedWidth > 0 ? fixedWidth : 7 * text.Length + 10, fixedHeight > 0 ? fixedHeight : 20);
		}

		public float CalcHeight(GUIContent c, float width)
		{
			// The width and wordWrap are ignored here, so wrapped text never gets taller, whereas
			// Unity wraps the content to the given width.
			return CalcSize(c).y;
		}
	}
}
