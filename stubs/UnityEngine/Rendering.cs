// Stand-in for the Unity engine: renderers, materials, shaders and textures hold their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mat;
		internal Bounds localBounds;
		public bool enabled = true;
		public Material sharedMaterial { get { return mat; } set { mat = value; } }
		public Material material
		{
			get
			{
				if (mat != null && mat.owner != this) { mat = new Material(mat); mat.name += " (Instance)"; mat.owner = this; }
				return mat;
			}
			set { mat = value; }
		}
		public Bounds bounds { get { return Collider.WorldBox(transform, localBounds.center, localBounds.size); } }
	}

	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			Shader s;
			// Any name gives a shader here, made on first request and then reused; Unity returns
			// null for a shader it cannot find.
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		internal Renderer owner;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; colors["_Color"] = Color.white; }
		public Material(Material source) { shader = source.shader; name = source.name; colors = new Dictionary<string, Color>(source.colors); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.clear; }
		public void SetColor(string propertyName, Color c) { colors[propertyName] = c; }
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}
}
