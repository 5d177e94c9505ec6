// Stand-in for the Unity engine: AssetBundle reads the stand-in's plain text model format (root, part, component lines).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, GameObject> parts = new Dictionary<string, GameObject>();
		GameObject root;
		public Object mainAsset { get { return root; } }

		/// <summary>
		/// Unity's version takes a built bundle's bytes, but this one decodes them as UTF-8 text,
		/// skipping blank lines and lines starting with #. On any bad line it logs an error,
		/// destroys the partly built hierarchy through Unload(true) and returns null.
		/// </summary>
		public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
		{
			AssetBundle b = new AssetBundle();
			try
			{
				foreach (string raw in Encoding.UTF8.GetString(binary).Split('\n'))
				{
					string line = raw.Trim();
					if (line.Length == 0 || line[0] == '#') continue;
					string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
					if (b.root == null && (w[0] != "root" || w.Length != 2)) throw new FormatException("the first line must be 'root NAME'");
					if (w[0] == "root" && b.root == null) b.root = b.parts[w[1]] = b.Make(w[1], null);
					else if (w[0] == "part" && w.Length == 12) b.Part(w);
					else if (w[0] == "component" && w.Length >= 3) b.Component(w);
					else throw new FormatException("bad line: " + line);
				}
				if (b.root == null) throw new FormatException("no root");
				b.name = b.root.name;
				return b;
			}
			catch (Exception e)
			{
				Debug.LogError("AssetBundle: " + e.Message);
				b.Unload(true);
				return null;
			}
		}

		GameObject Make(string name, Transform parent)
		{
			GameObject g = new GameObject(name);
			EngineHost.objects.Remove(g);
			g.isAsset = true;
			if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
			return g;
		}

		void Part(string[] w)
		{
			float[] f = new float[9];
			for (int i = 0; i < 9; i++) f[i] = float.Parse(w[i + 3], CultureInfo.InvariantCulture);
			if (parts.ContainsKey(w[1])) throw new FormatException("part " + w[1] + " twice");
			GameObject g = Make(w[1], w[2] == "-" ? root.transform : Get(w[2]).transform);
			parts[w[1]] = g;
			g.transform.localPosition = new Vector3(f[0], f[1], f[2]);
			Vector3 size = new Vector3(f[3], f[4], f[5]);
			MeshRenderer r = g.AddComponent<MeshRenderer>();
			r.sharedMaterial = new Material(Shader.Find("Specular")) { name = w[1], color = new Color(f[6], f[7], f[8]) };
			r.localBounds = new Bounds(Vector3.zero, size);
			g.AddComponent<BoxCollider>().size = size;
		}

		void Component(string[] w)
		{
			Type type = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				if (type == null) type = a.GetType(w[2]) ?? a.GetType("UnityEngine." + w[2]);
			if (type == null || !typeof(Component).IsAssignableFrom(type)) throw new FormatException("no component type " + w[2]);
			Component c = Get(w[1]).AddComponent(type);
			for (int i = 3; i < w.Length; i++)
			{
				int eq = w[i].IndexOf('=');
				FieldInfo f = eq > 0 ? type.GetField(w[i].Substring(0, eq), BindingFlags.Instance | BindingFlags.Public) : null;
				if (f == null) throw new FormatException("no field " + w[i] + " in " + w[2]);
				string v = w[i].Substring(eq + 1);
				Type ft = f.FieldType;
				object val = ft == typeof(bool) ? bool.Parse(v) : ft == typeof(int) ? int.Parse(v, CultureInfo.InvariantCulture)
					: ft == typeof(float) ? float.Parse(v, CultureInfo.InvariantCulture) : ft == typeof(string) ? v
					: ft == typeof(string[]) ? v.Split(',') : ft == typeof(List<string>) ? new List<string>(v.Split(',')) : (object)null;
				if (val == null) throw new FormatException("field " + f.Name + " has an unsupported type");
				f.SetValue(c, val);
			}
		}

		GameObject Get(string name)
		{
			GameObject g;
			if (!parts.TryGetValue(name, out g)) throw new FormatException("no part " + name);
			return g;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects && root != null) EngineHost.DestroyNow(root);
			parts.Clear();
			root = null;
		}
	}
}
