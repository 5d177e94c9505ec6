// Stand-in for the Unity engine: the host side (scene load, frame loop, messages, coroutines, destroys).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static bool loading;

		public static bool quitRequested;
		public static Action<string> externalCall;
		public static List<GUIRecord> lastFrameGUI { get { return GUIFrame.lastFrame; } }
		public static List<GameObject> AllGameObjects() { return new List<GameObject>(objects); }
		public static void TypeText(string s) { GUIFrame.pendingText = s; }

		public static void Reset()
		{
			loading = false;
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
			objects.Clear(); coroutines.Clear(); doomed.Clear();
			Time.frameCount = 0; Time.time = 0;
			Input.Reset(); Screen.Reset(); Application.Reset();
			quitRequested = false; externalCall = null;
			GUIFrame.Reset();
		}

		public static void BeginScene(string level) { Application.loadedLevelName = level; loading = true; }

		public static void EndScene()
		{
			loading = false;
			List<MonoBehaviour> all = Behaviours(false);
			foreach (MonoBehaviour m in all)
				foreach (FieldInfo f in m.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (f.GetValue(m) == null && (f.FieldType == typeof(GUIStyle) || f.FieldType == typeof(AnimationCurve)))
						f.SetValue(m, Activator.CreateInstance(f.FieldType));
			foreach (MonoBehaviour m in all)
				if (!m.awoken && !m.destroyed && m.gameObject.activeInHierarchy) { m.awoken = true; Call(m, "Awake"); }
			foreach (MonoBehaviour m in all) m.Refresh();
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void Seconds(float s) { Frames((int)Math.Round(s / Time.deltaTime)); }

		public static void Frame()
		{
			Time.frameCount++;
			// Time advances by a fixed deltaTime each frame from the frame count, not by the real
			// clock as in Unity.
			Time.time = (float)(Time.frameCount * (double)Time.deltaTime);
			foreach (MonoBehaviour m in Behaviours(true)) Started(m);
			foreach (MonoBehaviour m in Behaviours(true)) if (Started(m)) Call(m, "Update");
			RunCoroutines();
			GUIFrame.Begin();
			// OnGUI runs once a frame with a single event, where Unity calls it at least for
			// Layout and Repaint and again for each input event.
			foreach (MonoBehaviour m in Behaviours(true)) if (Started(m)) Call(m, "OnGUI");
			GUIFrame.End();
			while (doomed.Count > 0)
			{
				Object o = doomed[0];
				doomed.RemoveAt(0);
				DestroyNow(o);
			}
			coroutines.RemoveAll(c => c.done);
			Input.EndFrame();
		}

		static bool Started(MonoBehaviour m)
		{
			if (!m.live || m.destroyed) return false;
			if (m.started) return true;
			m.started = true;
			IEnumerator e = Call(m, "Start") as IEnumerator;
			if (e != null) m.StartCoroutine(e);
			return m.live && !m.destroyed;
		}

		static List<MonoBehaviour> Behaviours(bool liveOnly)
		{
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
				if (!liveOnly || g.activeInHierarchy)
					foreach (Component c in g.comps)
					{
						MonoBehaviour m = c as MonoBehaviour;
						if (m != null && (!liveOnly || m.live)) l.Add(m);
					}
			return l;
		}

		internal static void RefreshTree(Transform t)
		{
			foreach (Component c in t.gameObject.comps.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null) m.Refresh();
			}
			foreach (Transform ch in t.children.ToArray()) RefreshTree(ch);
		}

		static MethodInfo Find(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (byName.TryGetValue(name, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && (found == null || mi.GetParameters().Length == 0)) found = mi;
			return byName[name] = found;
		}

		internal static object Call(MonoBehaviour m, string name)
		{
			object r;
			Message(m, name, null, out r);
			return r;
		}

		internal static bool Message(MonoBehaviour m, string name, object value, out object result)
		{
			result = null;
			MethodInfo mi = Find(m.GetType(), name);
			if (mi == null) return false;
			ParameterInfo[] ps = mi.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { result = mi.Invoke(m, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return true;
		}

		internal static void Send(List<GameObject> targets, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in targets)
				foreach (Component c in g.comps.ToArray())
				{
					object r;
					MonoBehaviour m = c as MonoBehaviour;
					if (m != null && !m.destroyed && Message(m, name, value, out r)) received = true;
				}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Step(Coroutine co)
		{
			co.frame = Time.frameCount;
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception e) { Debug.LogException(e); co.done = true; return; }
			co.wait = co.routine.Current;
			WaitForSeconds w = co.wait as WaitForSeconds;
			if (w != null) co.until = Time.time + w.seconds;
		}

		static void RunCoroutines()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (Coroutine co in coroutines.ToArray())
				{
					if (co.done) continue;
					if (!co.owner || !co.owner.gameObject) { co.done = true; continue; }
					Coroutine inner = co.wait as Coroutine;
					// Any yielded value but a Coroutine or WaitForSeconds resumes on the next
					// frame, so Unity's end-of-frame and fixed-update waits get no special timing.
					if (inner != null ? !inner.done : co.frame == Time.frameCount || co.wait is WaitForSeconds && co.until > Time.time + 1e-4f) continue;
					Step(co);
					any = true;
				}
			}
		}

		internal static void DestroyLater(Object o)
		{
			if (o) doomed.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				foreach (Transform ch in g.transform.children.ToArray()) DestroyNow(ch.gameObject);
				foreach (Component c in g.comps.ToArray()) if (!(c is Transform)) DestroyNow(c);
				Transform p = g.transform.parent;
				if (p != null) p.children.Remove(g.transform);
				objects.Remove(g);
				g.transform.destroyed = true;
			}
			else if (o is Transform) { Debug.LogError("Can't destroy Transform component of '" + o.name + "'."); return; }
			MonoBehaviour m = o as MonoBehaviour;
			if (m != null)
			{
				if (m.live) { m.live = false; Call(m, "OnDisable"); }
				if (m.awoken) Call(m, "OnDestroy");
				foreach (Coroutine co in coroutines.ToArray()) if (co.owner == m) co.done = true;
			}
			o.destroyed = true;
			Component comp = o as Component;
			if ((object)comp != null && (object)comp.go != null) comp.go.comps.Remove(comp);
		}
	}
}
