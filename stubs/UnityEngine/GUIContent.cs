// Stand-in for the Unity engine: the text, image and tooltip a control shows (made from a string or Texture where one is passed).
namespace UnityEngine
{
	public class GUIContent
	{
		public static GUIContent none = new GUIContent("");
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
		public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
		public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
		public static implicit operator GUIContent(string text) { return new GUIContent(text); }
		public static implicit operator GUIContent(Texture image) { return new GUIContent(image); }
	}
}
