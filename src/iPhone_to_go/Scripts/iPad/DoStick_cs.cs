/*
 * Moves each listed transform back to its OriginalPosition.homePosition, then empties the list.
 * Every listed transform needs an OriginalPosition component.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoStick_cs : MonoBehaviour {

	public List<Transform> stickUs = new List<Transform>();

	public void Stick() {
		foreach (Transform t in stickUs) {
			t.position = t.GetComponent<OriginalPosition>().homePosition;
		}
		stickUs.Clear();
	}
}
