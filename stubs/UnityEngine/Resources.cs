// Stand-in for the Unity engine: Resources.Load reads Resources/NAME.xml|txt|png from the program's output folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!Directory.Exists(root)) return null;
			List<string> dirs = new List<string> { root };
			dirs.AddRange(Directory.GetDirectories(root, "Resources", SearchOption.AllDirectories));
			foreach (string dir in dirs)
			foreach (string ext in new string[] { ".xml", ".txt", ".bytes", ".png" })
			{
				string file = Path.Combine(dir, path + ext);
				if (!File.Exists(file)) continue;
				Object o;
				if (!loaded.TryGetValue(file, out o) || !o)
				{
					if (ext == ".png")
					{
						int w, h;
						if (!PngSize(File.ReadAllBytes(file), out w, out h)) w = h = 1;
						o = new Texture2D(w, h);
					}
					else o = new TextAsset(File.ReadAllText(file, Encoding.UTF8));
					o.name = Path.GetFileName(path);
					loaded[file] = o;
				}
				if (type.IsInstanceOfType(o)) return o;
			}
			return null;
		}
		public static void UnloadUnusedAssets() { }

		internal static bool PngSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null || d.Length < 24 || d[1] != 'P' || d[2] != 'N' || d[3] != 'G') return false;
			w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
			h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
			return true;
		}
	}
}
