// Stand-in for the Unity engine: Application (platform, flags and paths the host sets) and RuntimePlatform.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7, LinuxPlayer = 13
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; }
		public static bool isEditor { get; set; }
		public static bool isWebPlayer { get; set; }
		public static string loadedLevelName { get; set; }
		public static string dataPath { get; set; }
		public static bool runInBackground { get; set; }
		public static void Quit() { EngineHost.quitRequested = true; Debug.Log("Application.Quit"); }
		/// <summary>
		/// Hands only the function name to the host callback; Unity passes args on to the page's
		/// script.
		/// </summary>
		public static void ExternalCall(string functionName, params object[] args)
		{
			if (EngineHost.externalCall != null) EngineHost.externalCall(functionName);
		}
		static Application() { Reset(); }
		internal static void Reset()
		{
			platform = RuntimePlatform.LinuxPlayer;
			isEditor = isWebPlayer = runInBackground = false;
			loadedLevelName = "";
			dataPath = Path.Combine(AppContext.BaseDirectory, "Data");
		}
	}
}
