// Stand-in for the Unity engine: Screen (1024x768 unless set) and Resolution.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; set; }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		/// <summary>
		/// Takes effect at once here; Unity switches after the current frame.
		/// </summary>
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
		static Screen() { Reset(); }
		internal static void Reset() { SetResolution(1024, 768, false); }
	}
}
