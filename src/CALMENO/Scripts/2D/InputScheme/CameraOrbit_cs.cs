using UnityEngine;

public class CameraOrbit_cs : MonoBehaviour {

	// the camera is a child of this focus: turning the focus turns the camera round it
	public void Orbit (Vector2 delta) {
		// Yaw multiplies on the left so it turns about world up; pitch multiplies on the right so
		// it turns about the focus's own x axis.
		transform.rotation = Quaternion.Euler(0, delta.x, 0) * transform.rotation * Quaternion.Euler(-delta.y, 0, 0);
	}
}
