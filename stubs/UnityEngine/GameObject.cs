// Stand-in for the Unity engine: GameObject with its components, tag and active state (active in hierarchy counts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool activeSelf = true, isAsset;
		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when the tag is not defined in its
		/// tag list.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.go = this;
			comps.Add(transform);
			EngineHost.objects.Add(this);
		}

		internal bool activeInHierarchy { get { return activeSelf && !destroyed && !isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeSelf; } set { activeSelf = value; EngineHost.RefreshTree(transform); } }
		public void SetActiveRecursively(bool value)
		{
			foreach (GameObject g in Tree(true)) g.activeSelf = value;
			EngineHost.RefreshTree(transform);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null) m.Refresh();
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return Collect<T>(new List<GameObject> { this }); }
		public T[] GetComponentsInChildren<T>() { return Collect<T>(Tree(false)); }

		internal List<GameObject> Tree(bool includeInactive)
		{
			List<GameObject> l = new List<GameObject>();
			if (includeInactive || activeInHierarchy) AddTree(l, includeInactive);
			return l;
		}
		void AddTree(List<GameObject> l, bool includeInactive)
		{
			l.Add(this);
			foreach (Transform c in transform.children)
				if (includeInactive || c.gameObject.activeSelf) c.gameObject.AddTree(l, includeInactive);
		}
		static T[] Collect<T>(List<GameObject> objects)
		{
			List<T> l = new List<T>();
			foreach (GameObject g in objects)
				foreach (Component c in g.comps) if (c is T) l.Add((T)(object)c);
			return l.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			EngineHost.Send(activeInHierarchy ? new List<GameObject> { this } : new List<GameObject>(), methodName, value, options);
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			EngineHost.Send(Tree(false), methodName, value, options);
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject g = new GameObject(type.ToString());
			Vector3 size = type == PrimitiveType.Plane ? new Vector3(10, 0, 10) : type == PrimitiveType.Cube || type == PrimitiveType.Sphere ? Vector3.one : new Vector3(1, 2, 1);
			MeshRenderer r = g.AddComponent<MeshRenderer>();
			r.sharedMaterial = new Material(Shader.Find("Diffuse"));
			r.localBounds = new Bounds(Vector3.zero, size);
			// Capsules, cylinders and planes get a box collider here, with the plane's box zero
			// thick; Unity gives capsules and cylinders a CapsuleCollider and planes a
			// MeshCollider, and also adds a MeshFilter, which this stub does not.
			if (type == PrimitiveType.Sphere) g.AddComponent<SphereCollider>();
			else g.AddComponent<BoxCollider>().size = size;
			return g;
		}
	}
}
