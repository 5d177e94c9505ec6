// Stand-in for the Unity engine: immediate-mode GUI controls; they record what they draw and hit-test the mouse.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	/// <summary>
	/// Style, color, depth and ScaleMode arguments change nothing here; controls record kind,
	/// rectangle, text and enabled state instead of drawing as Unity does.
	/// </summary>
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static bool enabled = true, changed;
		public static int depth;
		internal static Vector2 offset;
		static List<Vector2> offsets = new List<Vector2>();
		static GUISkin s_Skin, defaultSkin;
		static string nextName;
		static int windowId;
		static Rect window;

		public static GUISkin skin
		{
			get { return (object)s_Skin != null ? s_Skin : (defaultSkin ?? (defaultSkin = new GUISkin())); }
			set { s_Skin = value; }
		}

		internal static void ResetState()
		{
			color = backgroundColor = contentColor = Color.white;
			enabled = true;
			changed = false;
			depth = 0;
			s_Skin = null;
			nextName = null;
			offset = Vector2.zero;
			offsets.Clear();
		}

		internal static void Push(Vector2 o)
		{
			offsets.Add(offset);
			offset = o;
		}

		internal static void Pop()
		{
			if (offsets.Count == 0) return;
			offset = offsets[offsets.Count - 1];
			offsets.RemoveAt(offsets.Count - 1);
		}

		internal static GUIRecord Record(string kind, Rect r, string text)
		{
			GUIRecord rec = new GUIRecord();
			rec.kind = kind;
			rec.rect = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
			rec.text = text ?? "";
			rec.enabled = enabled;
			GUIFrame.records.Add(rec);
			return rec;
		}

		internal static string Text(GUIContent c)
		{
			if (c == null) return "";
			if (!string.IsNullOrEmpty(c.text)) return c.text;
			if (!string.IsNullOrEmpty(c.tooltip)) return c.tooltip;
			return c.image != null ? c.image.name : "";
		}

		internal static GUIContent[] Contents(string[] texts)
		{
			GUIContent[] c = new GUIContent[texts.Length];
			for (int i = 0; i < c.Length; i++) c[i] = new GUIContent(texts[i]);
			return c;
		}

		static string Key(GUIRecord rec)
		{
			// Controls are identified by kind and rectangle rather than by Unity's control IDs, so
			// two same-kind controls with equal rectangles share press state.
			return rec.kind + rec.rect.x + "," + rec.rect.y + "," + rec.rect.width + "," + rec.rect.height;
		}

		static bool Hot(string key, Rect s)
		{
			if (GUIFrame.pressed && GUIFrame.hot == null && enabled && s.Contains(GUIFrame.pressPos)) GUIFrame.hot = key;
			return GUIFrame.hot == key;
		}

		static bool Fire(GUIRecord rec)
		{
			nextName = null;
			if (!Hot(Key(rec), rec.rect) || !GUIFrame.released || !enabled || !rec.rect.Contains(GUIFrame.mouse)) return false;
			changed = true;
			return true;
		}

		public static void Label(Rect r, GUIContent c, GUIStyle s = null) { Record("Label", r, Text(c)); }
		public static void Box(Rect r, GUIContent c, GUIStyle s = null) { Record("Box", r, Text(c)); }

		public static void DrawTexture(Rect r, Texture image, ScaleMode mode = ScaleMode.StretchToFill, bool alphaBlend = true, float aspect = 0)
		{
			Record("DrawTexture", r, image != null ? image.name : "");
		}

		public static bool Button(Rect r, GUIContent c, GUIStyle s = null) { return Fire(Record("Button", r, Text(c))); }

		public static bool RepeatButton(Rect r, GUIContent c, GUIStyle s = null)
		{
			nextName = null;
			GUIRecord rec = Record("RepeatButton", r, Text(c));
			return Hot(Key(rec), rec.rect) && GUIFrame.held && enabled && rec.rect.Contains(GUIFrame.mouse);
		}

		public static bool Toggle(Rect r, bool value, GUIContent c, GUIStyle s = null)
		{
			GUIRecord rec = Record("Toggle", r, "");
			if (Fire(rec)) value = !value;
			rec.text = Text(c) + (value ? " [x]" : " [ ]");
			return value;
		}

		public static int Toolbar(Rect r, int selected, string[] texts, GUIStyle s = null) { return SelectionGrid(r, selected, Contents(texts), texts.Length, s); }
		public static int Toolbar(Rect r, int selected, GUIContent[] c, GUIStyle s = null) { return SelectionGrid(r, selected, c, c.Length, s); }
		public static int SelectionGrid(Rect r, int selected, string[] texts, int xCount, GUIStyle s = null) { return SelectionGrid(r, selected, Contents(texts), xCount, s); }
		public static int SelectionGrid(Rect r, int selected, GUIContent[] c, int xCount, GUIStyle s = null)
		{
			int rows = System.Math.Max(1, (c.Length + xCount - 1) / xCount);
			float w = r.width / xCount, h = r.height / rows;
			GUIRecord[] recs = new GUIRecord[c.Length];
			for (int i = 0; i < c.Length; i++)
			{
				recs[i] = Record("Toggle", new Rect(r.x + (i % xCount) * w, r.y + (i / xCount) * h, w, h), "");
				if (Fire(recs[i])) selected = i;
			}
			for (int i = 0; i < c.Length; i++) recs[i].text = Text(c[i]) + (i == selected ? " [x]" : " [ ]");
			return selected;
		}

		public static string TextField(Rect r, string text, GUIStyle s = null) { return Edit("TextField", r, text, -1, '\0'); }
		public static string TextField(Rect r, string text, int maxLength, GUIStyle s = null) { return Edit("TextField", r, text, maxLength, '\0'); }
		public static string TextArea(Rect r, string text, GUIStyle s = null) { return Edit("TextArea", r, text, -1, '\0'); }
		public static string TextArea(Rect r, string text, int maxLength, GUIStyle s = null) { return Edit("TextArea", r, text, maxLength, '\0'); }
		public static string PasswordField(Rect r, string text, char mask, GUIStyle s = null) { return Edit("PasswordField", r, text, -1, mask); }
		public static string PasswordField(Rect r, string text, char mask, int maxLength, GUIStyle s = null) { return Edit("PasswordField", r, text, maxLength, mask); }

		/// <summary>
		/// Typed text is only appended at the end; there is no caret, deletion or selection as in
		/// Unity's text fields.
		/// </summary>
		static string Edit(string kind, Rect r, string text, int maxLength, char mask)
		{
			string name = nextName;
			nextName = null;
			GUIRecord rec = Record(kind, r, "");
			string key = name ?? ("#" + GUIFrame.textIndex + Key(rec));
			GUIFrame.textIndex++;
			if (Hot(key, rec.rect))
			{
				GUIFrame.focus = key;
				GUIFrame.focusName = name ?? "";
				GUIFrame.focusTaken = true;
			}
			if (GUIFrame.focus == key && enabled && !string.IsNullOrEmpty(GUIFrame.pendingText))
			{
				text += GUIFrame.pendingText;
				changed = true;
			}
			if (maxLength >= 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
			rec.text = mask == '\0' ? text : new string(mask, text.Length);
			return text;
		}

		public static float HorizontalSlider(Rect r, float value, float left, float right, GUIStyle slider = null, GUIStyle thumb = null) { return Slide("HorizontalSlider", r, value, left, right, true); }
		public static float VerticalSlider(Rect r, float value, float top, float bottom, GUIStyle slider = null, GUIStyle thumb = null) { return Slide("VerticalSlider", r, value, top, bottom, false); }
		public static float HorizontalScrollbar(Rect r, float value, float size, float left, float right, GUIStyle s = null) { return Slide("HorizontalScrollbar", r, value, left, right - size, true); }
		public static float VerticalScrollbar(Rect r, float value, float size, float top, float bottom, GUIStyle s = null) { return Slide("VerticalScrollbar", r, value, top, bottom - size, false); }

		static float Slide(string kind, Rect r, float value, float a, float b, bool horizontal)
		{
			nextName = null;
			GUIRecord rec = Record(kind, r, "");
			Rect s = rec.rect;
			if (Hot(Key(rec), s) && GUIFrame.held && enabled)
			{
				float t = horizontal ? (GUIFrame.mouse.x - s.x) / s.width : (GUIFrame.mouse.y - s.y) / s.height;
				float v = a + (b - a) * Mathf.Clamp(t, 0f, 1f);
				if (v != value) changed = true;
				value = v;
			}
			rec.text = value.ToString(CultureInfo.InvariantCulture);
			return value;
		}

		public static void BeginGroup(Rect r, GUIStyle s) { BeginGroup(r, GUIContent.none, s); }
		public static void BeginGroup(Rect r, string text, GUIStyle s = null) { BeginGroup(r, new GUIContent(text), s); }
		public static void BeginGroup(Rect r, GUIContent c = null, GUIStyle s = null)
		{
			GUIRecord rec = Record("Group", r, Text(c));
			Push(new Vector2(rec.rect.x, rec.rect.y));
		}
		public static void EndGroup() { Pop(); }

		public static Vector2 BeginScrollView(Rect r, Vector2 scroll, Rect view, GUIStyle horizontal, GUIStyle vertical) { return BeginScrollView(r, scroll, view); }
		/// <summary>
		/// Returns scroll unchanged and neither clips the content nor draws scrollbars, so it never
		/// scrolls as Unity's does.
		/// </summary>
		public static Vector2 BeginScrollView(Rect r, Vector2 scroll, Rect view, bool alwaysHorizontal = false, bool alwaysVertical = false, GUIStyle horizontal = null, GUIStyle vertical = null)
		{
			GUIRecord rec = Record("ScrollView", r, "");
			Push(new Vector2(rec.rect.x - scroll.x - view.x, rec.rect.y - scroll.y - view.y));
			return scroll;
		}
		public static void EndScrollView(bool handleScrollWheel = true) { Pop(); }

		public static Rect Window(int id, Rect r, WindowFunction f, GUIContent c, GUIStyle s = null)
		{
			Push(Vector2.zero);
			Record("Window", r, Text(c));
			Push(new Vector2(r.x, r.y));
			GUILayout.Push(false, Vector2.zero, r.width, null);
			windowId = id;
			window = r;
			f(id);
			GUILayout.Pop();
			Pop();
			Pop();
			return window;
		}

		public static void DragWindow() { DragWindow(new Rect(0, 0, 10000, 10000)); }
		public static void DragWindow(Rect r)
		{
			Rect s = Rect.MinMaxRect(Mathf.Max(window.x, r.x + offset.x), Mathf.Max(window.y, r.y + offset.y), Mathf.Min(window.xMax, r.xMax + offset.x), Mathf.Min(window.yMax, r.yMax + offset.y));
			if (Hot("DragWindow" + windowId, s) && GUIFrame.held && !GUIFrame.pressed)
			{
				window.x += GUIFrame.mouse.x - GUIFrame.lastMouse.x;
				window.y += GUIFrame.mouse.y - GUIFrame.lastMouse.y;
			}
		}

		public static void SetNextControlName(string name) { nextName = name; }
		public static string GetNameOfFocusedControl() { return GUIFrame.focus != null ? GUIFrame.focusName : ""; }
		public static void FocusControl(string name)
		{
			GUIFrame.focus = string.IsNullOrEmpty(name) ? null : name;
			GUIFrame.focusName = name ?? "";
		}
	}
}
