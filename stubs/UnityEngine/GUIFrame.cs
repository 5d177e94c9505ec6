// Stand-in for the Unity engine: the per-frame IMGUI state the host drives (not a Unity type).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUIFrame
	{
		public static List<GUIRecord> lastFrame = new List<GUIRecord>();
		public static string pendingText;
		internal static List<GUIRecord> records = new List<GUIRecord>();
		internal static Vector2 mouse, lastMouse, pressPos;
		internal static bool pressed, released, held, focusTaken;
		internal static string hot, focus, focusName = "";
		internal static int textIndex;

		public static void Begin()
		{
			records = new List<GUIRecord>();
			lastMouse = mouse;
			mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			pressed = Input.GetMouseButtonDown(0);
			released = Input.GetMouseButtonUp(0);
			held = Input.GetMouseButton(0);
			if (pressed)
			{
				pressPos = mouse;
				hot = null;
			}
			focusTaken = false;
			textIndex = 0;
			GUI.ResetState();
			GUILayout.Reset();
			Event.current = Event.Make();
		}

		public static void End()
		{
			lastFrame = records;
			pendingText = null;
			if (pressed && !focusTaken) focus = null;
			if (released) hot = null;
		}

		public static void Reset()
		{
			records = new List<GUIRecord>();
			lastFrame = new List<GUIRecord>();
			pendingText = null;
			mouse = lastMouse = Vector2.zero;
			pressed = released = held = false;
			hot = focus = null;
			GUI.ResetState();
			GUILayout.Reset();
			Event.current = new Event();
		}
	}
}
