// Stand-in for the Unity engine: Bounds, Plane, Ray, RaycastHit and GeometryUtility.
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		Vector3 c, e;
		public Bounds(Vector3 center, Vector3 size) { c = center; e = size * 0.5f; }
		public Vector3 center { get { return c; } set { c = value; } }
		public Vector3 extents { get { return e; } set { e = value; } }
		public Vector3 size { get { return e * 2; } set { e = value * 0.5f; } }
		public Vector3 min { get { return c - e; } }
		public Vector3 max { get { return c + e; } }
		/// <summary>
		/// Private in this stub, while Unity's Bounds.SetMinMax is public.
		/// </summary>
		void SetMinMax(Vector3 min, Vector3 max) { e = (max - min) * 0.5f; c = min + e; }
		public bool Contains(Vector3 p)
		{
			Vector3 a = min, b = max;
			return p.x >= a.x && p.y >= a.y && p.z >= a.z && p.x <= b.x && p.y <= b.y && p.z <= b.z;
		}
		public void Encapsulate(Vector3 p) { SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p)); }
		public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }
		public void Expand(float amount) { e += Vector3.one * (amount * 0.5f); }
		/// <summary>
		/// Internal in this stub, while Unity's Bounds.IntersectRay is public.
		/// </summary>
		internal bool IntersectRay(Ray ray, out float distance)
		{
			float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
			Vector3 a = min, b = max;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (Math.Abs(d) < 1e-9f) { if (o < a[i] || o > b[i]) return false; continue; }
				float ta = (a[i] - o) / d, tb = (b[i] - o) / d;
				t0 = Math.Max(t0, Math.Min(ta, tb)); t1 = Math.Min(t1, Math.Max(ta, tb));
				if (t0 > t1) return false;
			}
			distance = t0;
			return t0 >= 0;
		}
		public override string ToString() { return "Center: " + c + ", Extents: " + e; }
	}

	public struct Plane
	{
		Vector3 n;
		float d;
		public Plane(Vector3 inNormal, Vector3 inPoint) { n = inNormal.normalized; d = -Vector3.Dot(n, inPoint); }
		public Plane(Vector3 a, Vector3 b, Vector3 c) : this(Vector3.Cross(b - a, c - a), a) { }
		public Vector3 normal { get { return n; } }
		public float distance { get { return d; } }
		public float GetDistanceToPoint(Vector3 p) { return Vector3.Dot(n, p) + d; }
	}

	public struct Ray
	{
		Vector3 o, dir;
		public Ray(Vector3 origin, Vector3 direction) { o = origin; dir = direction.normalized; }
		public Vector3 origin { get { return o; } }
		public Vector3 direction { get { return dir; } }
		public Vector3 GetPoint(float distance) { return o + dir * distance; }
		public override string ToString() { return "Origin: " + o + ", Dir: " + dir; }
	}

	/// <summary>
	/// Carries only point, distance and collider, with transform taken from the collider. Unity's
	/// RaycastHit also reports normal, among other members.
	/// </summary>
	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class GeometryUtility
	{
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane p in planes)
			{
				Vector3 n = p.normal, e = bounds.extents;
				Vector3 v = bounds.center + new Vector3(n.x >= 0 ? e.x : -e.x, n.y >= 0 ? e.y : -e.y, n.z >= 0 ? e.z : -e.z);
				if (p.GetDistanceToPoint(v) < 0) return false;
			}
			return true;
		}
	}
}
