/*
 * Shows a small box with a content file's name and a Close button at a given position; a non-null
 * content keeps it shown, and Close clears it.
 */
using UnityEngine;

public class DrawCreateLink : MonoBehaviour
{
	public GUISkin stdSkin;

	CSContentView content;
	Rect linkRect;

	public bool MouseInGuiRect()
	{
		// False while the box is hidden, wherever the mouse is.
		return content != null && Utilities.MouseInGuiRect(linkRect);
	}

	public void ShowCreateLinkGUI(CSContentView contentView, Vector2 position)
	{
		content = contentView;
		linkRect = new Rect(position.x, position.y, 300, 80);
	}

	void OnGUI()
	{
		if(content == null) return;
		GUI.skin = stdSkin;
		GUI.depth = 5;
		GUI.Box(linkRect, string.Empty);
		// Leading dots on the extension are dropped, so "pdf" and ".pdf" both show as "name.pdf".
		GUI.Label(new Rect(linkRect.x + 10, linkRect.y + 10, 280, 20), content.filename + "." + content.extension.TrimStart('.'));
		if(GUI.Button(new Rect(linkRect.x + 110, linkRect.y + 45, 80, 25), "Close")) content = null;
	}
}
