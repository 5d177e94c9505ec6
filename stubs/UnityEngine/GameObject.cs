// Stand-in for the Unity engine: GameObject with its components, tag, layer and active state (active in hierarchy counts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool activeSelf_ = true, isAsset;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = new Transform();
			transform.go = this;
			comps.Add(transform);
			EngineHost.objects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelf_; } internal set { activeSelf_ = value; } }
		public bool activeInHierarchy { get { return activeSelf_ && !destroyed && !isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeSelf_; } set { SetActive(value); } }
		public void SetActive(bool value) { activeSelf_ = value; EngineHost.RefreshTree(transform); }
		public void SetActiveRecursively(bool value)
		{
			foreach (GameObject g in Tree(true)) g.activeSelf_ = value;
			EngineHost.RefreshTree(transform);
		}
		public bool CompareTag(string t) { return tag == t; }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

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
		public Component GetComponent(string type)
		{
			foreach (Component c in comps) if (c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>() { return Typed<T>(Collect(typeof(T), false, true)); }
		public Component[] GetComponents(Type type) { return Collect(type, false, true).ToArray(); }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			List<Component> l = Collect(type, true, false);
			return l.Count > 0 ? l[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Typed<T>(Collect(typeof(T), true, includeInactive)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Collect(type, true, includeInactive).ToArray(); }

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
				if (includeInactive || c.gameObject.activeSelf_) c.gameObject.AddTree(l, includeInactive);
		}
		List<Component> Collect(Type type, bool children, bool includeInactive)
		{
			List<Component> l = new List<Component>();
			foreach (GameObject g in children ? Tree(includeInactive) : new List<GameObject> { this })
				foreach (Component c in g.comps) if (type.IsInstanceOfType(c)) l.Add(c);
			return l;
		}
		static T[] Typed<T>(List<Component> l)
		{
			T[] a = new T[l.Count];
			for (int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i];
			return a;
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
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			List<GameObject> l = new List<GameObject>();
			for (Transform t = transform; t != null; t = t.parent) if (t.gameObject.activeInHierarchy) l.Add(t.gameObject);
			EngineHost.Send(l, methodName, value, options);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject g in EngineHost.objects)
				if (g.activeInHierarchy && (name.Contains("/") ? g.transform.Path().EndsWith(name.StartsWith("/") ? name : "/" + name) : g.name == name)) return g;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject g in EngineHost.objects) if (g.activeInHierarchy && g.tag == tag) l.Add(g);
			return l.ToArray();
		}
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject g = new GameObject(type.ToString());
			Vector3 size = type == PrimitiveType.Plane ? new Vector3(10, 0, 10) : type == PrimitiveType.Cube || type == PrimitiveType.Sphere ? Vector3.one : new Vector3(1, 2, 1);
			MeshRenderer r = g.AddComponent<MeshRenderer>();
			r.sharedMaterial = new Material(Shader.Find("Diffuse"));
			r.localBounds = new Bounds(Vector3.zero, size);
			if (type == PrimitiveType.Sphere) g.AddComponent<SphereCollider>();
			else g.AddComponent<BoxCollider>().size = size;
			return g;
		}
	}
}
