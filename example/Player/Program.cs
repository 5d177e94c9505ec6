using System;
using UnityEngine;

// The player: plays Unity's part as host. Options: -level NAME, -editor, -webplayer, -search TEXT;
// every other argument stays in the program's own arguments. Commands come one a line on standard input.
public static class Program
{
	public static int Main(string[] args)
	{
		string level = "CS_Distribution";
		string search = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "-level" && i + 1 < args.Length)
				level = args[++i];
			else if (args[i] == "-editor")
				Application.isEditor = true;
			else if (args[i] == "-webplayer")
				Application.isWebPlayer = true;
			else if (args[i] == "-search" && i + 1 < args.Length)
				search = args[++i];
		}
		EngineHost.externalCall = delegate(string function)
		{
			if (function == "GetURLInfo" && search != null)
				foreach (GameObject go in EngineHost.AllGameObjects())
					if (go.transform.parent == null)
						go.BroadcastMessage("SearchInfoReturned", search, SendMessageOptions.DontRequireReceiver);
		};
		Scenes.Build(level);
		string line;
		while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			PlayerCommands.Run(line);
		}
		return 0;
	}
}
