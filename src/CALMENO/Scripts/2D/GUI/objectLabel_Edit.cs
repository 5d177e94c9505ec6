/*
 * Lets the user relabel model parts. Update picks the clicked part by raycasting from the current
 * camera. OnGUI draws a fixed box at the bottom centre with the part's primary label, a text field
 * and Save and Close buttons. SetCustomLabel writes into the current session's label list. Clicks
 * are ignored while MouseOverGUI.mouseOverGUI is set, and OnGUI reports the box rectangle to it.
 */
using UnityEngine;
using System.Collections.Generic;

// while enabled: click a part, type its label, Save keeps it in the session for the current language
public class objectLabel_Edit : MonoBehaviour {

	private SessionManager sessionManager;
	private ObjectLabel part;
	private string newLabel = string.Empty;

	void Awake () {
		sessionManager = FindObjectOfType(typeof(SessionManager)) as SessionManager;
	}

	void Update () {
		if (Input.GetMouseButtonDown(0) && !MouseOverGUI.mouseOverGUI) {
			RaycastHit hit;
			// Only a hit on an object with an ObjectLabel changes the selection. A click on empty
			// space or on another object keeps the current part.
			if (Physics.Raycast(MainCamera.current.ScreenPointToRay(Input.mousePosition), out hit, MainCamera.current.farClipPlane) && hit.transform.GetComponent<ObjectLabel>()) {
				part = hit.transform.GetComponent<ObjectLabel>();
				// The text field starts empty for each newly picked part.
				newLabel = string.Empty;
			}
		}
	}

	void OnGUI () {
		Rect window = new Rect(0.5f * Screen.width - 130, Screen.height - 130, 260, 120);
		GUI.Box(window, "Edit Label");
		if (part == null) {
			GUI.Label(new Rect(window.x + 10, window.y + 25, 240, 20), "Click a part to label it");
		} else {
			GUI.Label(new Rect(window.x + 10, window.y + 25, 240, 20), part.primaryLabel);
			newLabel = GUI.TextArea(new Rect(window.x + 10, window.y + 50, 240, 25), newLabel);
			if (GUI.Button(new Rect(window.x + 10, window.y + 85, 115, 25), "Save")) {
				SetCustomLabel(part.gameObject.name, newLabel);
			}
		}
		if (GUI.Button(new Rect(window.x + 135, window.y + 85, 115, 25), "Close")) {
			// Disabling the component stops both Update and OnGUI. The picked part stays set for
			// when the component is enabled again.
			enabled = false;
		}
		MouseOverGUI.CheckRectangle(window);
	}

	// one label a part and language; an empty label gives the part its own label back
	void SetCustomLabel (string objectName, string label) {
		List<CustomLabel> labels = sessionManager.currentSession.customLabels;
		// The loop runs backwards so RemoveAt does not skip the next entry. Every entry for this
		// object and the current language is removed, duplicates included.
		for (int i = labels.Count - 1; i >= 0; i--) {
			if (labels[i].objectName == objectName && labels[i].language == CSTermManager.currentLanguage) {
				labels.RemoveAt(i);
			}
		}
		if (label.Length > 0) {
			CustomLabel custom = new CustomLabel();
			custom.objectName = objectName;
			custom.language = CSTermManager.currentLanguage;
			custom.customLabel = label;
			labels.Add(custom);
		}
	}
}
