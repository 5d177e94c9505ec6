// Stand-in for the Unity engine: Resources.Load reads NAME.xml|txt (TextAsset) or NAME.png (Texture2D) from the Resources folders of the program's output.
using System;
using System.Collections.Generic;
using System.IO;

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
				foreach (string ext in new string[] { ".xml", ".txt", ".png" })
				{
					string file = Path.Combine(dir, path + ext);
					if (!File.Exists(file)) continue;
					Object o;
					if (!loaded.TryGetValue(file, out o))
					{
						if (ext == ".png")
						{
							byte[] d = File.ReadAllBytes(file);
							// Only the width and height are read from the file's header bytes and
							// no pixels are loaded, unlike Unity's textures.
							o = d.Length < 24 ? new Texture2D(1, 1) : new Texture2D(d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19], d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23]);
						}
						else o = new TextAsset(File.ReadAllText(file));
						o.name = Path.GetFileName(path);
						loaded[file] = o;
					}
					if (type.IsInstanceOfType(o)) return o;
				}
			return null;
		}
		public static void UnloadUnusedAssets() { }
	}
}
