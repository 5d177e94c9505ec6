/*
 * Collects terms through AddTermToSearchList, then filters them into bestTerms by a search text
 * and records when the filter ran.
 */
using UnityEngine;
using System.Collections.Generic;

public class FilterTerms : MonoBehaviour {

	public List<string> bestTerms = new List<string>();
	public float lastUpdate;

	private List<string> searchList = new List<string>();

	public void ClearSeachList() {
		searchList.Clear();
		bestTerms.Clear();
	}

	public void AddTermToSearchList(string term) {
		searchList.Add(term);
	}

	// terms holding the search text, those starting with it first
	public void DoFilter(string search) {
		string s = search.ToLower();
		bestTerms.Clear();
		foreach (string term in searchList) {
			// Matching ignores case. Each pass keeps the list order, and a term can land in only
			// one pass. An empty search matches every term as a prefix.
			if (term.ToLower().StartsWith(s)) bestTerms.Add(term);
		}
		foreach (string term in searchList) {
			if (!term.ToLower().StartsWith(s) && term.ToLower().Contains(s)) bestTerms.Add(term);
		}
		// Time.time at the latest filter, in seconds since start.
		lastUpdate = Time.time;
	}
}
