/*
 * Loads a model's asset bundle in two steps. First, a coroutine fetches the bundle bytes from the
 * local models folder or the distribution URL. Then MakeBytesIntoAssetBundle turns the stored
 * bytes into currentBundle. Each step resets and then sets the shared bundleIsReady, errorThrown
 * and progress flags, so the steps must run one after another. Model names are turned into file
 * names through the model manifest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public static class CSModelManager
{
	public static Dictionary<string, GameObject> children = new Dictionary<string, GameObject>();
	public static GameObject modelRoot;
	public static AssetBundle currentBundle;
	public static bool bundleIsReady = false;
	public static bool errorThrown = false;
	public static float progress = 0;

	static byte[] bundleBytes;

	public static IEnumerator LoadLocalAssetBundleBytes(string modelName)
	{
		bundleIsReady = false;
		errorThrown = false;
		progress = 0;
		string filename = GetFilename(modelName);
		// GetFilename has already flagged the error for a name missing from the manifest.
		if (filename == string.Empty)
			yield break;
		string path = PathManager.pathToModels + PathManager.pathSlash + filename + ".csModel";
		if (File.Exists(path))
		{
			LogManager.AddLogItem("Loading " + path, "CSModelManager");
			bundleBytes = File.ReadAllBytes(path);
			progress = 1;
			bundleIsReady = true;
			yield break;
		}
		LogManager.AddWarning("Model is not local. Trying to download", "CSModelManager");
		// The download is stepped by hand and each yielded value is passed on, so the caller waits
		// through the whole download.
		IEnumerator download = LoadAssetBundleBytesFromWeb(modelName);
		while (download.MoveNext())
			yield return download.Current;
		// A successful download is written to the local path, so the next load finds the file
		// there.
		if (bundleIsReady)
			File.WriteAllBytes(path, bundleBytes);
	}

	public static IEnumerator LoadAssetBundleBytesFromWeb(string modelName)
	{
		bundleIsReady = false;
		errorThrown = false;
		string filename = GetFilename(modelName);
		if (filename == string.Empty)
			yield break;
		// For example, filename "heart" downloads distributionURL + "/cs_models/heart.csModel".
		IEnumerator download = LoadAssetBundleBytesFromWeb_Url(PathManager.distributionURL + "/cs_models/" + filename + ".csModel");
		while (download.MoveNext())
			yield return download.Current;
	}

	public static IEnumerator LoadAssetBundleBytesFromWeb_Url(string url)
	{
		bundleIsReady = false;
		errorThrown = false;
		progress = 0;
		LogManager.AddLogItem("Downloading " + url, "CSModelManager");
		WWW www = new WWW(url);
		while (!www.isDone)
		{
			progress = www.progress;
			yield return null;
		}
		if (!string.IsNullOrEmpty(www.error))
		{
			Fail(url + ": " + www.error);
			yield break;
		}
		bundleBytes = www.bytes;
		progress = 1;
		bundleIsReady = true;
	}

	public static IEnumerator MakeBytesIntoAssetBundle(string modelName)
	{
		bundleIsReady = false;
		errorThrown = false;
		// Uses the bytes left by the last load. A null bundle means those bytes did not form one.
		currentBundle = AssetBundle.CreateFromMemoryImmediate(bundleBytes);
		if (currentBundle == null)
			Fail("The model " + modelName + " is damaged");
		else
			bundleIsReady = true;
		// Finishes without waiting a frame.
		yield break;
	}

	static string GetFilename(string modelName)
	{
		CSModel_ManifestItem item;
		if (ModelManifest.modelManifestList.TryGetValue(modelName, out item))
			return item.filename;
		Fail("Model " + modelName + " is not in the model manifest");
		return string.Empty;
	}

	static void Fail(string message)
	{
		errorThrown = true;
		LogManager.AddError(message, "CSModelManager");
	}
}
