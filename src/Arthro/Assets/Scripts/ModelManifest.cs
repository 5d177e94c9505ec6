/*
 * Reads the model manifest through an XmlListFile and indexes its items by modelName in
 * modelManifestList; the other statics expose the file's sources, readiness, progress and error.
 */
using System.Collections;
using System.Collections.Generic;

public class ModelManifest
{
	public static Dictionary<string, CSModel_ManifestItem> modelManifestList = new Dictionary<string, CSModel_ManifestItem>();
	static XmlListFile<CSModel_ManifestItem> manifest = new XmlListFile<CSModel_ManifestItem>("model manifest", "modelManifest.xml", Index);

	static void Index(List<CSModel_ManifestItem> items)
	{
		modelManifestList.Clear();
		foreach (CSModel_ManifestItem item in items)
			modelManifestList[item.modelName] = item;
	}

	public static bool GetManifestFromResources() { return manifest.FromResources(); }
	public static bool GetManifestFromLocalFile() { return manifest.FromLocalFile(); }
	public static IEnumerator GetManifestFromWeb(bool saveLocalCopy) { return manifest.FromWeb(saveLocalCopy); }
	public static bool ManifestIsReady() { return manifest.isReady; }
	public static float GetProgress() { return manifest.progress; }
	public static string GetErrorMessage() { return manifest.errorMessage; }
}
