// Stand-in for the Unity engine: the GUI event of this frame (one pass a frame: a mouse press/release, a drag, a key, else Repaint).
namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout, Used = 12 }

	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
		public int button;
		public KeyCode keyCode;
		public char character;
		public Vector2 delta;

		public Vector2 mousePosition { get { return GUIUtility.ScreenToGUIPoint(GUIFrame.mouse); } }
		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag; } }
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }

		public void Use()
		{
			type = EventType.Used;
		}

		/// <summary>
		/// Builds one event a frame from the input state, button 0 winning over 1; Unity queues one
		/// per input and adds Layout and Repaint passes.
		/// </summary>
		internal static Event Make()
		{
			Event e = new Event();
			e.delta = new Vector2(GUIFrame.mouse.x - GUIFrame.lastMouse.x, GUIFrame.mouse.y - GUIFrame.lastMouse.y);
			for (int b = 1; b >= 0; b--)
			{
				if (Input.GetMouseButtonDown(b)) e.type = EventType.MouseDown;
				else if (Input.GetMouseButtonUp(b)) e.type = EventType.MouseUp;
				else continue;
				e.button = b;
			}
			if (e.type == EventType.Repaint && GUIFrame.held && (e.delta.x != 0 || e.delta.y != 0)) e.type = EventType.MouseDrag;
			if (e.type == EventType.Repaint)
				foreach (KeyCode k in System.Enum.GetValues(typeof(KeyCode)))
					if (Input.GetKeyDown(k))
					{
						e.type = EventType.KeyDown;
						e.keyCode = k;
						break;
					}
			return e;
		}
	}
}
