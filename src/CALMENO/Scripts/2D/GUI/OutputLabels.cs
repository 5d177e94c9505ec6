using UnityEngine;

// F8 toggles the part's index in front of the hover labels
public class OutputLabels : MonoBehaviour {

	public bool showIndex;

	void Update () {
		// GetKeyDown fires once per press, so holding F8 toggles only once.
		if (Input.GetKeyDown(KeyCode.F8)) {
			showIndex = !showIndex;
		}
	}

	public bool ShowIndex () {
		return showIndex;
	}
}
