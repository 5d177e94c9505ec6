// Stand-in for the Unity engine: Time with a fixed 0.02 s frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}
}
