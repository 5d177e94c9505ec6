// Stand-in for the Unity engine: Screen (1024x768 unless set) and Resolution.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width, height, refreshRate;
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; }
		public static bool lockCursor { get; set; }
		public static float dpi { get { return 96; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static Resolution[] resolutions { get { return new Resolution[] { currentResolution }; } }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
		static Screen() { Reset(); }
		internal static void Reset() { width = 1024; height = 768; fullScreen = false; showCursor = true; lockCursor = false; }
	}
}
