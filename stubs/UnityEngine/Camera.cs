// Stand-in for the Unity engine: a perspective Camera over the whole screen (looks along +z, y up on screen).
namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

		public static Camera main
		{
			get
			{
				Camera[] all = (Camera[])FindObjectsOfType(typeof(Camera));
				foreach (Camera c in all) if (c.enabled && c.tag == "MainCamera") return c;
				foreach (Camera c in all) if (c.enabled) return c;
				return null;
			}
		}
		public static Camera[] allCameras { get { return (Camera[])FindObjectsOfType(typeof(Camera)); } }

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
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float ty = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3((l.x / (l.z * ty * aspect) + 1) / 2, (l.y / (l.z * ty) + 1) / 2, l.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(ViewportToScreenPoint(p)); }
		public Ray ViewportPointToRay(Vector3 p) { return ScreenPointToRay(ViewportToScreenPoint(p)); }
	}
}
