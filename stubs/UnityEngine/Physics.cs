// Stand-in for the Unity engine: colliders as world boxes and Physics.Raycast against them (nearest hit).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal virtual bool Hit(Ray ray, out float distance) { return bounds.IntersectRay(ray, out distance); }
		internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
		{
			Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(t.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		/// <summary>
		/// A rotated box is tested as the axis-aligned box around its corners, so rays can hit its
		/// empty corners; Unity tests the rotated box itself.
		/// </summary>
		public override Bounds bounds { get { return WorldBox(transform, center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get { Vector3 s = transform.lossyScale; return new Bounds(transform.TransformPoint(center), Vector3.one * (2 * radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))))); }
		}
		internal override bool Hit(Ray ray, out float distance)
		{
			Bounds b = bounds;
			float r = b.extents.x, t = Vector3.Dot(b.center - ray.origin, ray.direction);
			float d2 = (ray.GetPoint(t) - b.center).sqrMagnitude;
			distance = t - Mathf.Sqrt(Mathf.Max(0, r * r - d2));
			return d2 <= r * r && distance >= 0;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float best = distance, d;
			foreach (Collider c in (Collider[])Object.FindObjectsOfType(typeof(Collider)))
				if (c.enabled && c.Hit(ray, out d) && d <= best)
				{
					best = d;
					hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c };
				}
			return hitInfo.collider != null;
		}
	}
}
