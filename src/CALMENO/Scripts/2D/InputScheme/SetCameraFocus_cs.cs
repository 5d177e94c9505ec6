using UnityEngine;

public class SetCameraFocus_cs : MonoBehaviour {

	// moves the point the camera turns round, leaving the camera where it is
	public void SetFocusPosition (Vector3 point) {
		Transform cam = MainCamera.main.transform;
		// The camera is a child of the focus, so its world position is saved and restored;
		// otherwise it would move with the focus.
		Vector3 camPosition = cam.position;
		transform.position = point;
		cam.position = camPosition;
	}

	// puts the focus in the world and the camera at its place under the focus
	public static void PlaceCamera (Vector3 cameraPosition, Quaternion cameraRotation, Vector3 focusPosition, Quaternion focusRotation) {
		Transform cam = MainCamera.main.transform;
		// Camera values are local to the focus; focus values are world.
		cam.localPosition = cameraPosition;
		cam.localRotation = cameraRotation;
		cam.parent.position = focusPosition;
		cam.parent.rotation = focusRotation;
	}

	public void FocusOnObject (Transform target) {
		FocusOnBounds(target.collider.bounds);
	}

	public void FocusOnAllVisibleObjects () {
		Renderer[] renderers = FindObjectsOfType(typeof(Renderer)) as Renderer[];
		// Starts from the first collider's bounds, because encapsulating into new Bounds() would
		// pull in the origin.
		Bounds all = new Bounds();
		bool found = false;
		foreach (Renderer r in renderers) {
			if (!r.enabled || r.collider == null) {
				continue;
			}
			if (found) {
				all.Encapsulate(r.collider.bounds);
			} else {
				all = r.collider.bounds;
				found = true;
			}
		}
		// With no enabled renderer that has a collider, the view stays as it is.
		if (found) {
			FocusOnBounds(all);
		}
	}

	// the focus goes to the centre; the camera keeps its direction and backs off until the bounds fit
	void FocusOnBounds (Bounds bounds) {
		Camera cam = MainCamera.main;
		// Distance at which a sphere of radius extents.magnitude fits half the field of view, e.g.
		// radius 1 and fov 60 give 1 / sin 30° = 2.
		float distance = bounds.extents.magnitude / Mathf.Sin(0.5f * cam.fieldOfView * Mathf.Deg2Rad);
		Vector3 forward = cam.transform.forward;
		transform.position = bounds.center;
		cam.transform.position = bounds.center - forward * distance;
	}
}
