// Stand-in for the Unity engine: a perspective Camera over the whole screen (looks along +z, y up on screen).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				Camera[] all = (Camera[])FindObjectsOfType(typeof(Camera));
				foreach (Camera c in all) if (c.enabled && c.tag == "MainCamera") return c;
				// With no enabled camera tagged MainCamera this falls back to any enabled camera,
				// where Unity returns null.
				foreach (Camera c in all) if (c.enabled) return c;
				return null;
			}
		}

		Vector3 LocalDir(Vector3 screen)
		{
			float ty = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3((screen.x / Screen.width * 2 - 1) * ty * aspect, (screen.y / Screen.height * 2 - 1) * ty, 1);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 d = transform.rotation * LocalDir(position);
			return new Ray(transform.position + d * nearClipPlane, d);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + transform.rotation * (LocalDir(position) * position.z); }
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float ty = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3((l.x / (l.z * ty * aspect) + 1) / 2 * Screen.width, (l.y / (l.z * ty) + 1) / 2 * Screen.height, l.z);
		}
	}
}
