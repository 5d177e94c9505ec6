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
		public Vector3 min { get { return c - e; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return c + e; } set { SetMinMax(min, value); } }
		public void SetMinMax(Vector3 min, Vector3 max) { e = (max - min) * 0.5f; c = min + e; }
		public bool Contains(Vector3 p)
		{
			Vector3 a = min, b = max;
			return p.x >= a.x && p.y >= a.y && p.z >= a.z && p.x <= b.x && p.y <= b.y && p.z <= b.z;
		}
		public void Encapsulate(Vector3 p) { SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p)); }
		public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }
		public void Expand(float amount) { e += Vector3.one * (amount * 0.5f); }
		public bool Intersects(Bounds b)
		{
			Vector3 a0 = min, a1 = max, b0 = b.min, b1 = b.max;
			return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
		}
		public bool IntersectRay(Ray ray) { float d; return IntersectRay(ray, out d); }
		public bool IntersectRay(Ray ray, out float distance)
		{
			float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
			Vector3 a = min, b = max;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (Math.Abs(d) < 1e-9f) { if (o < a[i] || o > b[i]) return false; continue; }
				float ta = (a[i] - o) / d, tb = (b[i] - o) / d;
				if (ta > tb) { float t = ta; ta = tb; tb = t; }
				t0 = Math.Max(t0, ta); t1 = Math.Min(t1, tb);
				if (t0 > t1) return false;
			}
			if (t1 < 0) return false;
			distance = Math.Max(t0, 0);
			return true;
		}
		public override string ToString() { return "Center: " + c + ", Extents: " + e; }
	}

	public struct Plane
	{
		Vector3 n;
		float d;
		public Plane(Vector3 inNormal, Vector3 inPoint) { n = inNormal.normalized; d = -Vector3.Dot(n, inPoint); }
		public Plane(Vector3 inNormal, float distance) { n = inNormal.normalized; d = distance; }
		public Plane(Vector3 a, Vector3 b, Vector3 c) { n = Vector3.Cross(b - a, c - a).normalized; d = -Vector3.Dot(n, a); }
		public Vector3 normal { get { return n; } set { n = value; } }
		public float distance { get { return d; } set { d = value; } }
		public float GetDistanceToPoint(Vector3 p) { return Vector3.Dot(n, p) + d; }
		public bool GetSide(Vector3 p) { return GetDistanceToPoint(p) > 0; }
		public bool SameSide(Vector3 a, Vector3 b) { return GetSide(a) == GetSide(b); }
		public bool Raycast(Ray ray, out float enter)
		{
			float v = Vector3.Dot(ray.direction, n), p = -Vector3.Dot(ray.origin, n) - d;
			if (Math.Abs(v) < 1e-9f) { enter = 0; return false; }
			enter = p / v;
			return enter > 0;
		}
	}

	public struct Ray
	{
		Vector3 o, dir;
		public Ray(Vector3 origin, Vector3 direction) { o = origin; dir = direction.normalized; }
		public Vector3 origin { get { return o; } set { o = value; } }
		public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
		public Vector3 GetPoint(float distance) { return o + dir * distance; }
		public override string ToString() { return "Origin: " + o + ", Dir: " + dir; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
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
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Transform t = camera.transform;
			Vector3 pos = t.position, fwd = t.forward;
			Quaternion q = t.rotation;
			float ty = Mathf.Tan(camera.fieldOfView * Mathf.Deg2Rad / 2), tx = ty * camera.aspect;
			return new Plane[] {
				new Plane(q * new Vector3(1, 0, tx), pos), new Plane(q * new Vector3(-1, 0, tx), pos),
				new Plane(q * new Vector3(0, 1, ty), pos), new Plane(q * new Vector3(0, -1, ty), pos),
				new Plane(fwd, pos + fwd * camera.nearClipPlane), new Plane(-fwd, pos + fwd * camera.farClipPlane) };
		}
	}
}
