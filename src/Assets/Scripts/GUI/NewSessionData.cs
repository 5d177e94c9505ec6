/*
 * Holds the manifest items that match a search text. The list is filled once the data manifest is
 * ready and refilled whenever the search changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewSessionData : MonoBehaviour
{
	public List<CSData_ManifestItem> sessionsListToDisplay = new List<CSData_ManifestItem>();

	string lastSearch;

	void Update()
	{
		// lastSearch stays null until the first fill, so this runs a single unfiltered fill as
		// soon as the manifest is ready.
		if(lastSearch == null && DataManifest.ManifestIsReady()) FilterList(string.Empty);
	}

	public void FilterList(string search)
	{
		// A repeated call with the same text does nothing.
		if(search == lastSearch) return;
		lastSearch = search;
		string key = search.ToLower().Trim();
		sessionsListToDisplay.Clear();
		foreach(CSData_ManifestItem item in DataManifest.dataManifestList.Values)
		{
			// The search is lower-cased and trimmed, then looked for anywhere in title, disc and
			// catagory joined by spaces. An empty key matches every item.
			if((item.title + " " + item.disc + " " + item.catagory).ToLower().Contains(key))
				sessionsListToDisplay.Add(item);
		}
	}
}
