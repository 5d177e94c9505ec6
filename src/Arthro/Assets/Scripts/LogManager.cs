/*
 * Collects log lines in a shared list and echoes each to the Unity console. Every entry is the
 * kind, then the source in brackets, then the message: AddWarning("x", "A/B") stores "Warning
 * [A/B] x".
 */
using UnityEngine;
using System.Collections.Generic;

public class LogManager
{
	public static List<string> logItems = new List<string>();
	public static bool showLog;
	public static bool lockLog;

	public static void AddLogItem(string message, string source)
	{
		Add("Log", message, source);
	}

	public static void AddWarning(string message, string source)
	{
		Add("Warning", message, source);
	}

	public static void AddError(string message, string source)
	{
		Add("Error", message, source);
	}

	static void Add(string kind, string message, string source)
	{
		string item = kind + " [" + source + "] " + message;
		logItems.Add(item);
		Debug.Log(item);
	}
}
