using UnityEngine;

public class CameraPan_cs : MonoBehaviour {

	// moves the focus in the view plane so that the point under the mouse follows the mouse
	public void Pan (Vector2 now, Vector2 before) {
		transform.position += PointInFocusPlane(before) - PointInFocusPlane(now);
	}

	Vector3 PointInFocusPlane (Vector2 screenPoint) {
		Camera cam = MainCamera.current;
		Ray ray = cam.ScreenPointToRay(screenPoint);
		Vector3 forward = cam.transform.forward;
		// Distance along the ray to the plane through the focus, square to the view direction.
		return ray.GetPoint(Vector3.Dot(transform.position - ray.origin, forward) / Vector3.Dot(ray.direction, forward));
	}
}
