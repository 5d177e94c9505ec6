// Stand-in for the Unity engine: renderers, materials, shaders and textures hold their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mat;
		internal Bounds localBounds;
		public bool enabled = true;
		public bool castShadows = true, receiveShadows = true;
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
		public Material[] sharedMaterials { get { return mat != null ? new Material[] { mat } : new Material[0]; } set { mat = value.Length > 0 ? value[0] : null; } }
		public Material[] materials { get { return material != null ? new Material[] { material } : new Material[0]; } set { sharedMaterials = value; } }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public Bounds bounds { get { return Collider.WorldBox(transform, localBounds.center, localBounds.size); } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		internal Renderer owner;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Shader shader;
		public int renderQueue = -1;
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; colors["_Color"] = Color.white; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name; renderQueue = source.renderQueue;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.clear; }
		public void SetColor(string propertyName, Color c) { colors[propertyName] = c; }
		public float GetFloat(string propertyName) { float f; return floats.TryGetValue(propertyName, out f) ? f : 0; }
		public void SetFloat(string propertyName, float f) { floats[propertyName] = f; }
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetTexture(string propertyName, Texture t) { textures[propertyName] = t; }
		public bool HasProperty(string propertyName) { return colors.ContainsKey(propertyName) || floats.ContainsKey(propertyName) || textures.ContainsKey(propertyName); }
		public void CopyPropertiesFromMaterial(Material m)
		{
			foreach (KeyValuePair<string, Color> p in m.colors) colors[p.Key] = p.Value;
			foreach (KeyValuePair<string, float> p in m.floats) floats[p.Key] = p.Value;
			foreach (KeyValuePair<string, Texture> p in m.textures) textures[p.Key] = p.Value;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, DXT1 = 10, DXT5 = 12 }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public Color GetPixel(int x, int y) { return pixels == null || x < 0 || y < 0 || x >= width || y >= height ? Color.clear : pixels[y * width + x]; }
		public void SetPixel(int x, int y, Color c)
		{
			if (x < 0 || y < 0 || x >= width || y >= height) return;
			if (pixels == null) pixels = new Color[width * height];
			pixels[y * width + x] = c;
		}
		public Color[] GetPixels() { return pixels != null ? (Color[])pixels.Clone() : new Color[width * height]; }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public void Apply() { }
		public bool LoadImage(byte[] data)
		{
			if (!Resources.PngSize(data, out int w, out int h)) return false;
			width = w; height = h; pixels = null;
			return true;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
		public override string ToString() { return text; }
	}
}
