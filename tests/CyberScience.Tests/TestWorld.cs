using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a fresh scene as the player does: a new engine, a temporary HOME, and the sample
// distribution folder as the server (a file:// URL, so no server process is needed).
public static class TestWorld
{
	public static string home;

	// Each start is a new program: the program's static fields are cleared and their initializers run again
	// (called directly: the runtime runs a type initializer only once).
	static void NewProgram()
	{
		foreach (Type t in typeof(StartupSequence).Assembly.GetTypes())
		{
			// Skips generic type definitions: their statics cannot be set, and their initializer
			// cannot be called without a closed type.
			if (t.ContainsGenericParameters)
				continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			// Types are reset one at a time in GetTypes order. An initializer that reads another
			// type's static may still see that type's value from the previous start.
			if (t.TypeInitializer != null)
				unsafe { ((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())(); }
		}
	}

	public static void Start(string level, params string[] flags)
	{
		EngineHost.Reset();
		NewProgram();
		// A new folder on every start, so nothing saved by an earlier start is seen.
		home = Path.Combine(Path.GetTempPath(), "cs3d-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(home);
		Environment.SetEnvironmentVariable("HOME", home);
		// Cleared so that .NET user folders fall back to the new HOME.
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
		Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
		Environment.SetEnvironmentVariable("CS_DISTRIBUTION_URL", new Uri(Distribution).AbsoluteUri);
		Application.isEditor = Array.IndexOf(flags, "-editor") >= 0;
		Application.isWebPlayer = Array.IndexOf(flags, "-webplayer") >= 0;
		Scenes.Build(level);
	}

	public static string Distribution
	{
		get
		{
			string dir = AppContext.BaseDirectory;
			// Walks up from the test output folder until a parent holds example/distribution.
			while (!Directory.Exists(Path.Combine(dir, "example", "distribution")))
				dir = Path.GetDirectoryName(dir);
			return Path.Combine(dir, "example", "distribution");
		}
	}

	public static bool Logged(string text)
	{
		return LogManager.logItems.Exists(delegate(string l) { return l.Contains(text); });
	}

	// The control drawn last frame with that text, or null
	public static GUIRecord Control(string text)
	{
		return EngineHost.lastFrameGUI.Find(delegate(GUIRecord r) { return r.text == text; });
	}

	public static bool Drawn(string text)
	{
		return Control(text) != null;
	}

	public static GameObject Part(string name)
	{
		return CSModelManager.children[name];
	}

	// Runs player commands ("wait 6", "click 10 20", ...) and returns what they printed.
	public static string Run(params string[] commands)
	{
		StringWriter output = new StringWriter();
		PlayerCommands.output = output;
		foreach (string command in commands)
			PlayerCommands.Run(command);
		// Output goes back to the console once the commands have run.
		PlayerCommands.output = Console.Out;
		return output.ToString();
	}
}
