using UnityEngine;
using System.Collections.Generic;

public class DoPeel_cs : MonoBehaviour {

	public List<Transform> objectsToPeel = new List<Transform>();

	private Vector2 lastMouse;

	public void SetupPeel() {
		// Start point for the first Peel delta; without it the first move would be measured from a
		// stale position.
		lastMouse = Input.mousePosition;
	}

	// moves the parts across the view so that they follow the mouse
	public void Peel(Vector2 mouse) {
		Camera cam = MainCamera.current;
		foreach (Transform t in objectsToPeel) {
			Vector3 screen = cam.WorldToScreenPoint(t.position);
			float distance = Vector3.Distance(cam.transform.position, t.position);
			// Both points sit at the part's own distance, so the same mouse move carries far parts
			// further than near ones.
			Vector3 from = cam.ScreenPointToRay(screen).GetPoint(distance);
			Vector3 to = cam.ScreenPointToRay(new Vector3(screen.x + mouse.x - lastMouse.x, screen.y + mouse.y - lastMouse.y, 0)).GetPoint(distance);
			t.position = t.position + to - from;
		}
		lastMouse = mouse;
	}

	// moves the parts along the view, towards the camera for a positive amount
	public void zPeel(float amount) {
		Camera cam = MainCamera.current;
		foreach (Transform t in objectsToPeel) {
			Ray ray = cam.ScreenPointToRay(cam.WorldToScreenPoint(t.position));
			t.position = t.position + ray.GetPoint(0) - ray.GetPoint(amount);
		}
	}

	public void FinishPeel() {
		// Only empties the list; the parts stay where they were moved.
		objectsToPeel.Clear();
	}
}
