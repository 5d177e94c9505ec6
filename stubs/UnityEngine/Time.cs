// Stand-in for the Unity engine: Time with a fixed 0.02 s frame.
namespace UnityEngine
{
	public static class Time
	{
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		public static float deltaTime { get { return 0.02f; } }
		public static float smoothDeltaTime { get { return 0.02f; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get { return time; } }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		static Time() { timeScale = 1; }
	}
}
