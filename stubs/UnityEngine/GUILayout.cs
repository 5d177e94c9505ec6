// Stand-in for the Unity engine: automatic layout; controls stack vertically (horizontally in BeginHorizontal), each CalcSize big.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal string type;
		internal float value;

		internal GUILayoutOption(string type, float value)
		{
			this.type = type;
			this.value = value;
		}
	}

	/// <summary>
	/// Rectangles are placed in a single pass as controls are called, with no Layout event
	/// measuring them first as Unity does, so a group's size is only known at its end.
	/// </summary>
	public static class GUILayout
	{
		class Group
		{
			public bool horizontal;
			public Vector2 at;
			public float width, pos, cross;
			public GUILayoutOption[] options;
			public GUIRecord rec;
		}

		static List<Group> groups = new List<Group>();

		static GUILayout()
		{
			Reset();
		}

		static Group top { get { return groups[groups.Count - 1]; } }

		internal static void Reset()
		{
			groups.Clear();
			Push(false, Vector2.zero, Screen.width, null);
		}

		internal static void Push(bool horizontal, Vector2 at, float width, GUILayoutOption[] options)
		{
			Group g = new Group();
			g.horizontal = horizontal;
			g.at = at;
			g.width = width;
			g.options = options;
			groups.Add(g);
		}

		internal static void Pop()
		{
			if (groups.Count > 1) groups.RemoveAt(groups.Count - 1);
		}

		static Vector2 Cursor()
		{
			Group g = top;
			return g.horizontal ? new Vector2(g.at.x + g.pos, g.at.y) : new Vector2(g.at.x, g.at.y + g.pos);
		}

		static float Room()
		{
			return top.horizontal ? top.width - top.pos : top.width;
		}

		/// <summary>
		/// ExpandHeight is never applied, and ExpandWidth(false) leaves the CalcSize width, so
		/// controls don't stretch across the group as Unity's buttons and fields do by default.
		/// </summary>
		static Rect Next(float w, float h, GUILayoutOption[] options)
		{
			if (options != null)
				foreach (GUILayoutOption o in options)
				{
					if (o.type == "Width") w = o.value;
					else if (o.type == "Height") h = o.value;
					else if (o.type == "MinWidth") w = Mathf.Max(w, o.value);
					else if (o.type == "MaxWidth") w = Mathf.Min(w, o.value);
					else if (o.type == "MinHeight") h = Mathf.Max(h, o.value);
					else if (o.type == "MaxHeight") h = Mathf.Min(h, o.value);
					else if (o.type == "ExpandWidth" && o.value != 0) w = Room();
				}
			Vector2 c = Cursor();
			Group g = top;
			g.pos += g.horizontal ? w : h;
			g.cross = Mathf.Max(g.cross, g.horizontal ? h : w);
			return new Rect(c.x, c.y, w, h);
		}

		static Rect Next(GUIContent c, GUIStyle s, GUILayoutOption[] options)
		{
			Vector2 size = s.CalcSize(c);
			return Next(size.x, size.y, options);
		}

		static void End()
		{
			Group g = top;
			Pop();
			Next(g.horizontal ? g.pos : g.cross, g.horizontal ? g.cross : g.pos, g.options);
		}

		public static GUILayoutOption Width(float v) { return new GUILayoutOption("Width", v); }
		public static GUILayoutOption Height(float v) { return new GUILayoutOption("Height", v); }
		public static GUILayoutOption MinWidth(float v) { return new GUILayoutOption("MinWidth", v); }
		public static GUILayoutOption MaxWidth(float v) { return new GUILayoutOption("MaxWidth", v); }
		public static GUILayoutOption MinHeight(float v) { return new GUILayoutOption("MinHeight", v); }
		public static GUILayoutOption MaxHeight(float v) { return new GUILayoutOption("MaxHeight", v); }
		public static GUILayoutOption ExpandWidth(bool v) { return new GUILayoutOption("ExpandWidth", v ? 1 : 0); }
		public static GUILayoutOption ExpandHeight(bool v) { return new GUILayoutOption("ExpandHeight", v ? 1 : 0); }

		public static void Space(float px)
		{
			top.pos += px;
		}

		/// <summary>
		/// Adds no space, where Unity's FlexibleSpace takes up the room left over in its group.
		/// </summary>
		public static void FlexibleSpace()
		{
		}

		public static void BeginArea(Rect r, GUIStyle s) { BeginArea(r, GUIContent.none, s); }
		public static void BeginArea(Rect r, string text, GUIStyle s = null) { BeginArea(r, new GUIContent(text), s); }
		public static void BeginArea(Rect r, GUIContent c = null, GUIStyle s = null)
		{
			GUIRecord rec = GUI.Record("Area", r, GUI.Text(c));
			GUI.Push(new Vector2(rec.rect.x, rec.rect.y));
			Push(false, Vector2.zero, r.width, null);
		}
		public static void EndArea()
		{
			Pop();
			GUI.Pop();
		}

		public static void BeginHorizontal(params GUILayoutOption[] options) { Push(true, Cursor(), Room(), options); }
		/// <summary>
		/// The style and text arguments are ignored; no box or label is recorded for the group.
		/// </summary>
		public static void BeginHorizontal(GUIStyle s, params GUILayoutOption[] options) { Push(true, Cursor(), Room(), options); }
		public static void BeginHorizontal(string text, GUIStyle s, params GUILayoutOption[] options) { Push(true, Cursor(), Room(), options); }
		public static void EndHorizontal() { End(); }
		public static void BeginVertical(params GUILayoutOption[] options) { Push(false, Cursor(), Room(), options); }
		public static void BeginVertical(GUIStyle s, params GUILayoutOption[] options) { Push(false, Cursor(), Room(), options); }
		public static void BeginVertical(string text, GUIStyle s, params GUILayoutOption[] options) { Push(false, Cursor(), Room(), options); }
		public static void EndVertical() { End(); }

		public static Vector2 BeginScrollView(Vector2 scroll, params GUILayoutOption[] options) { return BeginScrollView(scroll, false, false, options); }
		public static Vector2 BeginScrollView(Vector2 scroll, GUIStyle s, params GUILayoutOption[] options) { return BeginScrollView(scroll, false, false, options); }
		public static Vector2 BeginScrollView(Vector2 scroll, GUIStyle horizontal, GUIStyle vertical, params GUILayoutOption[] options) { return BeginScrollView(scroll, false, false, options); }
		/// <summary>
		/// The recorded view grows to its content's full height and never clips or scrolls, unlike
		/// Unity's.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scroll, bool alwaysHorizontal, bool alwaysVertical, params GUILayoutOption[] options)
		{
			Vector2 c = Cursor();
			float w = Room();
			GUIRecord rec = GUI.Record("ScrollView", new Rect(c.x, c.y, w, 0), "");
			GUI.Push(new Vector2(rec.rect.x - scroll.x, rec.rect.y - scroll.y));
			Push(false, Vector2.zero, w, options);
			top.rec = rec;
			return scroll;
		}
		public static void EndScrollView()
		{
			Group g = top;
			Pop();
			GUI.Pop();
			Rect r = Next(g.width, g.pos, g.options);
			if (g.rec != null) g.rec.rect = new Rect(r.x + GUI.offset.x, r.y + GUI.offset.y, r.width, r.height);
		}

		/// <summary>
		/// The window is not resized to fit its content and the layout options are ignored, unlike
		/// Unity's GUILayout.Window.
		/// </summary>
		public static Rect Window(int id, Rect r, GUI.WindowFunction f, GUIContent c, params GUILayoutOption[] o) { return GUI.Window(id, r, f, c); }
		public static Rect Window(int id, Rect r, GUI.WindowFunction f, GUIContent c, GUIStyle s, params GUILayoutOption[] o) { return GUI.Window(id, r, f, c, s); }

		public static void Label(GUIContent c, params GUILayoutOption[] o) { Label(c, GUI.skin.label, o); }
		public static void Label(GUIContent c, GUIStyle s, params GUILayoutOption[] o) { GUI.Label(Next(c, s, o), c, s); }
		public static void Box(GUIContent c, params GUILayoutOption[] o) { Box(c, GUI.skin.box, o); }
		public static void Box(GUIContent c, GUIStyle s, params GUILayoutOption[] o) { GUI.Box(Next(c, s, o), c, s); }
		public static bool Button(GUIContent c, params GUILayoutOption[] o) { return Button(c, GUI.skin.button, o); }
		public static bool Button(GUIContent c, GUIStyle s, params GUILayoutOption[] o) { return GUI.Button(Next(c, s, o), c, s); }
		public static bool RepeatButton(GUIContent c, params GUILayoutOption[] o) { return RepeatButton(c, GUI.skin.button, o); }
		public static bool RepeatButton(GUIContent c, GUIStyle s, params GUILayoutOption[] o) { return GUI.RepeatButton(Next(c, s, o), c, s); }
		public static bool Toggle(bool value, GUIContent c, params GUILayoutOption[] o) { return Toggle(value, c, GUI.skin.toggle, o); }
		public static bool Toggle(bool value, GUIContent c, GUIStyle s, params GUILayoutOption[] o) { return GUI.Toggle(Next(c, s, o), value, c, s); }

		public static string TextField(string text, params GUILayoutOption[] o) { return TextField(text, -1, GUI.skin.textField, o); }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] o) { return TextField(text, maxLength, GUI.skin.textField, o); }
		public static string TextField(string text, GUIStyle s, params GUILayoutOption[] o) { return TextField(text, -1, s, o); }
		public static string TextField(string text, int maxLength, GUIStyle s, params GUILayoutOption[] o) { return GUI.TextField(Next(text, s, o), text, maxLength); }
		public static string TextArea(string text, params GUILayoutOption[] o) { return TextArea(text, -1, GUI.skin.textArea, o); }
		public static string TextArea(string text, int maxLength, params GUILayoutOption[] o) { return TextArea(text, maxLength, GUI.skin.textArea, o); }
		public static string TextArea(string text, GUIStyle s, params GUILayoutOption[] o) { return TextArea(text, -1, s, o); }
		public static string TextArea(string text, int maxLength, GUIStyle s, params GUILayoutOption[] o) { return GUI.TextArea(Next(text, s, o), text, maxLength); }
		public static string PasswordField(string text, char mask, params GUILayoutOption[] o) { return PasswordField(text, mask, -1, GUI.skin.textField, o); }
		public static string PasswordField(string text, char mask, int maxLength, params GUILayoutOption[] o) { return PasswordField(text, mask, maxLength, GUI.skin.textField, o); }
		public static string PasswordField(string text, char mask, GUIStyle s, params GUILayoutOption[] o) { return PasswordField(text, mask, -1, s, o); }
		public static string PasswordField(string text, char mask, int maxLength, GUIStyle s, params GUILayoutOption[] o) { return GUI.PasswordField(Next(text, s, o), text, mask, maxLength); }

		public static float HorizontalSlider(float value, float left, float right, params GUILayoutOption[] o) { return GUI.HorizontalSlider(Next(Room(), 20, o), value, left, right); }
		public static float HorizontalSlider(float value, float left, float right, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] o) { return GUI.HorizontalSlider(Next(Room(), 20, o), value, left, right); }
		public static float HorizontalScrollbar(float value, float size, float left, float right, params GUILayoutOption[] o) { return GUI.HorizontalScrollbar(Next(Room(), 20, o), value, size, left, right); }
		public static float HorizontalScrollbar(float value, float size, float left, float right, GUIStyle s, params GUILayoutOption[] o) { return GUI.HorizontalScrollbar(Next(Room(), 20, o), value, size, left, right); }

		public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] o) { return SelectionGrid(selected, GUI.Contents(texts), texts.Length, GUI.skin.button, o); }
		public static int Toolbar(int selected, GUIContent[] c, params GUILayoutOption[] o) { return SelectionGrid(selected, c, c.Length, GUI.skin.button, o); }
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] o) { return SelectionGrid(selected, GUI.Contents(texts), xCount, GUI.skin.button, o); }
		public static int SelectionGrid(int selected, GUIContent[] c, int xCount, params GUILayoutOption[] o) { return SelectionGrid(selected, c, xCount, GUI.skin.button, o); }
		public static int SelectionGrid(int selected, GUIContent[] c, int xCount, GUIStyle s, params GUILayoutOption[] o)
		{
			float w = 0;
			foreach (GUIContent item in c) w = Mathf.Max(w, s.CalcSize(item).x);
			int rows = System.Math.Max(1, (c.Length + xCount - 1) / xCount);
			// Rows are a fixed 20 high whatever the style's height.
			return GUI.SelectionGrid(Next(w * xCount, 20 * rows, o), selected, c, xCount, s);
		}
	}
}
