// Stand-in for the Unity engine: Object with Unity's fake null, Destroy, Instantiate and FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal bool destroyed;
		readonly int id = ++lastId;
		string objName = "";

		public string name
		{
			get { Component c = this as Component; return (object)c != null && (object)c.go != null ? c.go.name : objName; }
			set { Component c = this as Component; if ((object)c != null && (object)c.go != null) c.go.name = value; else objName = value; }
		}

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object o) { EngineHost.DestroyLater(o); }

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in EngineHost.objects)
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.comps) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}

		public static Object Instantiate(Object original)
		{
			GameObject g = original as GameObject;
			Component oc = original as Component;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			// Only GameObjects and Components can be cloned here; any other Object, such as a
			// Material, leaves oc null and throws, whereas Unity clones it.
			GameObject root = CloneTree(g ?? oc.gameObject, null, map);
			root.name += "(Clone)";
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component && !(p.Key is Transform)) CopyFields((Component)p.Key, (Component)p.Value, map);
			foreach (Object o in map.Values)
			{
				MonoBehaviour m = o as MonoBehaviour;
				if (m != null) m.Refresh();
			}
			return g != null ? root : map[oc];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject c = new GameObject(src.name);
			c.tag = src.tag; c.activeSelf = src.activeSelf;
			map[src] = c; map[src.transform] = c.transform;
			Transform t = c.transform, st = src.transform;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			t.localPosition = parent != null ? st.localPosition : st.position;
			t.localRotation = parent != null ? st.localRotation : st.rotation;
			t.localScale = st.localScale;
			foreach (Component sc in src.comps)
			{
				if (sc is Transform) continue;
				Component nc = (Component)Activator.CreateInstance(sc.GetType(), true);
				nc.go = c;
				c.comps.Add(nc);
				map[sc] = nc;
			}
			foreach (Transform ch in st.children) CloneTree(ch.gameObject, t, map);
			return c;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			Behaviour b = src as Behaviour;
			if (b != null) ((Behaviour)dst).isEnabled = b.isEnabled;
			for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private fields marked SerializeField are skipped here, although Unity copies
					// them.
					if (!engine && (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !f.IsPublic)) continue;
					// Plain class instances and dictionaries are shared by reference with the
					// original here; Unity gives clones their own copies of serializable class
					// fields.
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			Object r;
			if (o != null) return map.TryGetValue(o, out r) ? r : v;
			Array a = v as Array;
			if (a != null)
			{
				Array c = (Array)a.Clone();
				for (int i = 0; i < c.Length; i++) c.SetValue(Remap(c.GetValue(i), map), i);
				return c;
			}
			IList l = v as IList;
			if (l != null && v.GetType().IsGenericType)
			{
				IList c = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) c.Add(Remap(e, map));
				return c;
			}
			return v;
		}
	}
}
