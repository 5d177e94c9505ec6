// Stand-in for the Unity engine: Application (platform, flags and paths the host sets) and RuntimePlatform.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; }
		public static bool isEditor { get; set; }
		public static bool isWebPlayer { get; set; }
		public static string loadedLevelName { get; set; }
		public static int loadedLevel { get { return 0; } }
		public static string dataPath { get; set; }
		public static string persistentDataPath { get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); } }
		public static bool runInBackground { get; set; }
		public static bool isPlaying { get { return true; } }
		public static string unityVersion { get { return "3.5.7f6"; } }
		public static void Quit() { EngineHost.quitRequested = true; Debug.Log("Application.Quit"); }
		public static void ExternalCall(string functionName, params object[] args)
		{
			if (EngineHost.externalCall != null) EngineHost.externalCall(functionName);
		}
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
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
