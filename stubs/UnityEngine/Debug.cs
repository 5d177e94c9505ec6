// Stand-in for the Unity engine: Debug prints one line to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
		public static void LogException(Exception e)
		{
			// Only the first stack line is kept, where Unity shows the whole trace.
			string at = e.StackTrace == null ? "" : " " + e.StackTrace.Split('\n')[0].Trim();
			LogError(e.GetType().Name + ": " + e.Message + at);
		}
	}
}
