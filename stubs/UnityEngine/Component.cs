// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (messages, coroutines, Invoke).
using System;
using System.Collections;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go != null ? go.transform : null; } }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Camera camera { get { return go.camera; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.tag == t; }
		internal virtual void OnCloned() { }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return go.GetComponentsInChildren(type, includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { go.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { go.BroadcastMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { go.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { go.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { go.SendMessageUpwards(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; MonoBehaviour m = this as MonoBehaviour; if (m != null) m.Refresh(); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;

		internal void Refresh()
		{
			if (EngineHost.loading || destroyed || go == null) return;
			if (!awoken && go.activeInHierarchy) { awoken = true; EngineHost.Call(this, "Awake"); }
			bool l = awoken && isEnabled && !destroyed && go.activeInHierarchy;
			if (l == live) return;
			live = l;
			EngineHost.Call(this, l ? "OnEnable" : "OnDisable");
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object r;
			EngineHost.Message(this, methodName, value, out r);
			return StartCoroutine((IEnumerator)r, methodName);
		}
		internal Coroutine StartCoroutine(IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { owner = this, routine = routine, name = name };
			EngineHost.Step(co);
			if (!co.done) EngineHost.coroutines.Add(co);
			return co;
		}
		public void StopCoroutine(string methodName) { Stop(methodName); }
		public void StopAllCoroutines()
		{
			foreach (Coroutine co in EngineHost.coroutines) if (co.owner == this && (co.name == null || !co.name.StartsWith("\0"))) co.done = true;
		}
		void Stop(string name) { foreach (Coroutine co in EngineHost.coroutines) if (co.owner == this && co.name == name) co.done = true; }

		public void Invoke(string methodName, float time) { StartCoroutine(Invoking(methodName, time, -1), "\0" + methodName); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { StartCoroutine(Invoking(methodName, time, repeatRate), "\0" + methodName); }
		public void CancelInvoke(string methodName) { Stop("\0" + methodName); }
		public void CancelInvoke()
		{
			foreach (Coroutine co in EngineHost.coroutines) if (co.owner == this && co.name != null && co.name.StartsWith("\0")) co.done = true;
		}
		public bool IsInvoking(string methodName)
		{
			foreach (Coroutine co in EngineHost.coroutines) if (co.owner == this && !co.done && co.name == "\0" + methodName) return true;
			return false;
		}
		IEnumerator Invoking(string methodName, float time, float rate)
		{
			yield return new WaitForSeconds(time);
			while (true)
			{
				object r;
				EngineHost.Message(this, methodName, null, out r);
				if (rate < 0) yield break;
				yield return new WaitForSeconds(rate);
			}
		}
		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		internal object wait;
		internal int frame, lastRun = -1;
		internal float until;
	}
}
