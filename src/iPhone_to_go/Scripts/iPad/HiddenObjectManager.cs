/*
 * Keeps a stack of groups of hidden objects, one list per HideObjects call. UnhideObject removes
 * an object from every group and drops the groups left empty. This class only keeps records and
 * changes no object's active state.
 */
using UnityEngine;
using System.Collections.Generic;

public static class HiddenObjectManager {

	public static List<List<GameObject>> lastHiddenObjects = new List<List<GameObject>>();

	public static void HideObjects(List<Transform> objects) {
		List<GameObject> group = new List<GameObject>();
		foreach (Transform t in objects) {
			group.Add(t.gameObject);
		}
		HideObjects(group);
	}

	public static void HideObjects(List<GameObject> objects) {
		// Stores the caller's own list, so the caller's later edits show up here and UnhideObject
		// edits that same list.
		lastHiddenObjects.Add(objects);
	}

	public static void UnhideObject(GameObject obj) {
		// Walks backwards so that RemoveAt(i) does not shift groups that are still to be visited.
		for (int i = lastHiddenObjects.Count - 1; i >= 0; i--) {
			lastHiddenObjects[i].Remove(obj);
			if (lastHiddenObjects[i].Count == 0) {
				lastHiddenObjects.RemoveAt(i);
			}
		}
	}
}
