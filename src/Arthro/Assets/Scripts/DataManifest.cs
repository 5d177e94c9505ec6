/*
 * Reads the data manifest through an XmlListFile and indexes its items by dataName in the public
 * dataManifestList. The other statics pass through the file's sources, readiness, progress and
 * error message.
 */
using System.Collections;
using System.Collections.Generic;

public class DataManifest
{
	public static Dictionary<string, CSData_ManifestItem> dataManifestList = new Dictionary<string, CSData_ManifestItem>();
	static XmlListFile<CSData_ManifestItem> manifest = new XmlListFile<CSData_ManifestItem>("data manifest", "dataManifest.xml", Index);

	static void Index(List<CSData_ManifestItem> items)
	{
		dataManifestList.Clear();
		foreach (CSData_ManifestItem item in items)
			dataManifestList[item.dataName] = item;
	}

	public static bool GetManifestFromResources() { return manifest.FromResources(); }
	public static bool GetManifestFromLocalFile() { return manifest.FromLocalFile(); }
	public static IEnumerator GetManifestFromWeb(bool saveLocalCopy) { return manifest.FromWeb(saveLocalCopy); }
	public static bool ManifestIsReady() { return manifest.isReady; }
	public static float GetProgress() { return manifest.progress; }
	public static string GetErrorMessage() { return manifest.errorMessage; }

	public static string GetFilename(string dataName)
	{
		CSData_ManifestItem item;
		// An unknown dataName gives an empty string rather than throwing; GetModelName below does
		// the same.
		return dataManifestList.TryGetValue(dataName, out item) ? item.filename : string.Empty;
	}

	public static string GetModelName(string dataName)
	{
		CSData_ManifestItem item;
		return dataManifestList.TryGetValue(dataName, out item) ? item.modelName : string.Empty;
	}
}
