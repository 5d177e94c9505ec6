/*
 * Filters the sessions held by OpenSessionGUI into a display list, using a search text.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpenSessionData : MonoBehaviour
{
	public List<ListItem> sessionsListToDisplay = new List<ListItem>();

	OpenSessionGUI openSessionGUI;

	void Awake()
	{
		openSessionGUI = FindObjectOfType(typeof(OpenSessionGUI)) as OpenSessionGUI;
	}

	public void UpdateLists()
	{
		FilterList(string.Empty);
	}

	public void FilterList(string search)
	{
		// Every word, split on spaces or commas, must start at least one of the item's keywords.
		// Empty words are skipped, so an empty search lists every item. For "heart ar", an item
		// needs one keyword starting with "heart" and one starting with "ar".
		string[] words = search.ToLower().Split(' ', ',');
		sessionsListToDisplay.Clear();
		foreach(ListItem item in openSessionGUI.availableSesssions.Values)
		{
			bool matches = true;
			foreach(string word in words)
			{
				if(word.Length == 0) continue;
				bool found = false;
				foreach(string keyword in item.GetKeywords())
					if(keyword.StartsWith(word)) found = true;
				matches &= found;
			}
			if(matches) sessionsListToDisplay.Add(item);
		}
	}
}
