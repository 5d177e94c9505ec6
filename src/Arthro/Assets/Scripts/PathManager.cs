/*
 * Sets the static folder paths and distribution URL, which stay empty strings until one of the
 * GetPaths methods runs. GetPaths_Web records only the user data folder and the URL.
 * GetPaths_Distribution and GetPaths_Dev go through SetPaths, which also derives the Data, Models
 * and Sessions folders and creates them.
 */
using UnityEngine;
using System;
using System.IO;

public class PathManager
{
	public static bool webPlayer;
	public static string pathSlash = "/";
	public static string pathToData = string.Empty;
	public static string pathToModels = string.Empty;
	public static string pathToSessions = string.Empty;
	public static string userApplicationData = string.Empty;
	public static string globalApplicationData = string.Empty;
	public static string distributionURL = string.Empty;
	public static string errorString = string.Empty;

	public static void GetPaths_Web(bool useCloudfront)
	{
		webPlayer = true;
		distributionURL = GetDistributionURL();
		userApplicationData = Folder(Environment.SpecialFolder.ApplicationData);
		// Created outside any try, so a failure here throws to the caller.
		Directory.CreateDirectory(userApplicationData);
	}

	public static bool GetPaths_Distribution(bool useCloudfront)
	{
		string user = Folder(Environment.SpecialFolder.ApplicationData);
		string global = Folder(Environment.SpecialFolder.CommonApplicationData);
		// The global folder is used only when it already exists; otherwise global data shares the
		// user folder.
		return SetPaths(user, Directory.Exists(global) ? global : user);
	}

	static string Folder(Environment.SpecialFolder folder)
	{
		// DoNotVerify returns the path even when the folder does not exist yet.
		return Environment.GetFolderPath(folder, Environment.SpecialFolderOption.DoNotVerify) + pathSlash + "CyberScience";
	}

	public static bool GetPaths_Dev()
	{
		return SetPaths(Application.dataPath, Application.dataPath);
	}

	static bool SetPaths(string user, string global)
	{
		webPlayer = false;
		distributionURL = GetDistributionURL();
		userApplicationData = user;
		globalApplicationData = global;
		pathToData = user + pathSlash + "Data";
		pathToModels = user + pathSlash + "Models";
		// All three sit under the user folder, never the global one.
		pathToSessions = user + pathSlash + "Sessions";
		try
		{
			Directory.CreateDirectory(pathToData);
			Directory.CreateDirectory(pathToModels);
			Directory.CreateDirectory(pathToSessions);
		}
		catch (Exception e)
		{
			errorString = e.Message;
			// The message is kept in errorString, and any folders created before the failure
			// remain.
			return false;
		}
		return true;
	}

	static string GetDistributionURL()
	{
		string url = Environment.GetEnvironmentVariable("CS_DISTRIBUTION_URL");
		if (string.IsNullOrEmpty(url))
			return string.Empty;
		// Trailing slashes go because callers add "/" before each name: a value ending in "/dist/"
		// becomes one ending in "/dist".
		return url.TrimEnd('/');
	}
}
