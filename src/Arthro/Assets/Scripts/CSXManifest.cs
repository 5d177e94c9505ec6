/*
 * A shared static dictionary of data manifest items by string key; it starts empty and this class
 * never fills it.
 */
using System.Collections.Generic;

public class CSXManifest
{
	public static Dictionary<string, CSData_ManifestItem> CSXManifestList = new Dictionary<string, CSData_ManifestItem>();
}
