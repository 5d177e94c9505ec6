// Stand-in for the Unity engine: Input holds the state the host sets (mouse in Unity coordinates, y up).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static Vector3 mouse, lastMouse;
		static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode> {
			{ "left ctrl", KeyCode.LeftControl }, { "right ctrl", KeyCode.RightControl },
			{ "left cmd", KeyCode.LeftCommand }, { "right cmd", KeyCode.RightCommand },
			{ "left alt", KeyCode.LeftAlt }, { "right alt", KeyCode.RightAlt },
			{ "left shift", KeyCode.LeftShift }, { "right shift", KeyCode.RightShift }, { "return", KeyCode.Return }, { "escape", KeyCode.Escape } };

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int b) { return held[b]; }
		public static bool GetMouseButtonDown(int b) { return down[b]; }
		public static bool GetMouseButtonUp(int b) { return up[b]; }
		public static bool GetKey(KeyCode k) { return keys.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return keysUp.Contains(k); }
		public static bool GetKey(string name)
		{
			KeyCode k;
			// Only the ten names in the table above are known here, so names that Unity accepts,
			// such as "space" or "a", throw.
			if (!names.TryGetValue(name, out k)) throw new ArgumentException("Input Key named: " + name + " is unknown");
			return GetKey(k);
		}
		public static float GetAxis(string name)
		{
			float v;
			if (axes.TryGetValue(name, out v)) return v;
			if (name == "Mouse X") return (mouse.x - lastMouse.x) * 0.1f;
			if (name == "Mouse Y") return (mouse.y - lastMouse.y) * 0.1f;
			// The scroll wheel always reads 0 here, because no wheel input is kept.
			if (name == "Mouse ScrollWheel") return 0;
			throw new ArgumentException("Input Axis " + name + " is not setup.");
		}

		public static void SetMousePosition(Vector3 p) { mouse = p; }
		public static void SetMouseButton(int b, bool isDown)
		{
			if (isDown && !held[b]) down[b] = true;
			if (!isDown && held[b]) up[b] = true;
			held[b] = isDown;
		}
		public static void SetAxis(string name, float v) { axes[name] = v; }
		public static void SetKey(KeyCode k, bool isDown)
		{
			if (isDown && keys.Add(k)) keysDown.Add(k);
			if (!isDown && keys.Remove(k)) keysUp.Add(k);
		}
		internal static void EndFrame()
		{
			for (int i = 0; i < 3; i++) down[i] = up[i] = false;
			keysDown.Clear(); keysUp.Clear(); axes.Clear();
			lastMouse = mouse;
		}
		internal static void Reset()
		{
			EndFrame();
			for (int i = 0; i < 3; i++) held[i] = false;
			keys.Clear();
			mouse = lastMouse = Vector3.zero;
		}
	}
}
