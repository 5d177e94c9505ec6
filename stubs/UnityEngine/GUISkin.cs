// Stand-in for the Unity engine: a set of named GUIStyles; GetStyle makes a style of a new name on demand.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUISkin : Object
	{
		public GUIStyle box = Make("box"), button = Make("button"), toggle = Make("toggle"), label = Make("label");
		public GUIStyle textField = Make("textfield"), textArea = Make("textarea"), window = Make("window"), scrollView = Make("scrollview");
		public GUIStyle horizontalSlider = Make("horizontalslider"), horizontalSliderThumb = Make("horizontalsliderthumb");
		public GUIStyle verticalSlider = Make("verticalslider"), verticalSliderThumb = Make("verticalsliderthumb");
		public GUIStyle horizontalScrollbar = Make("horizontalscrollbar"), verticalScrollbar = Make("verticalscrollbar");
		public GUIStyle[] customStyles = new GUIStyle[0];
		Dictionary<string, GUIStyle> made = new Dictionary<string, GUIStyle>(System.StringComparer.OrdinalIgnoreCase);

		static GUIStyle Make(string name)
		{
			GUIStyle s = new GUIStyle();
			s.name = name;
			return s;
		}

		public GUIStyle FindStyle(string name)
		{
			foreach (GUIStyle s in new GUIStyle[] { box, button, toggle, label, textField, textArea, window, scrollView, horizontalSlider, horizontalSliderThumb, verticalSlider, verticalSliderThumb, horizontalScrollbar, verticalScrollbar })
				if (s != null && string.Equals(s.name, name, System.StringComparison.OrdinalIgnoreCase)) return s;
			if (customStyles != null)
				foreach (GUIStyle s in customStyles)
					if (s != null && string.Equals(s.name, name, System.StringComparison.OrdinalIgnoreCase)) return s;
			GUIStyle found;
			return made.TryGetValue(name, out found) ? found : null;
		}

		public GUIStyle GetStyle(string name)
		{
			GUIStyle s = FindStyle(name);
			// An unknown name makes and keeps a new empty style here, whereas Unity logs a warning
			// and returns its error style.
			if (s == null) made[name] = s = Make(name);
			return s;
		}
	}
}
