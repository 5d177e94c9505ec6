/*
 * One data manifest entry as XmlSerializer fills it; DataManifest indexes these by dataName, and
 * fields absent from the XML keep their defaults, white for colour.
 */
using UnityEngine;

public class CSData_ManifestItem
{
	public string dataName = string.Empty;
	public string filename = string.Empty;
	public string modelName = string.Empty;
	public string title = string.Empty;
	public string disc = string.Empty;
	public string catagory = string.Empty;
	public bool isPublic;
	public Color colour = Color.white;

	public Color GetMyColor()
	{
		return colour;
	}

	public Texture2D GetMyThumbnail()
	{
		return null;
	}
}
