/*
 * Two immediate-mode GUI helpers: a text spinner with a caption, and an icon next to an error
 * message.
 */
using UnityEngine;

public static class CSGUIWidgets
{
	public static float DrawSpinner(Vector2 position, float value, string text)
	{
		// The caller passes the returned value back on each frame. It advances 8 characters a
		// second and wraps within [0, 4), so 3.9 plus 0.2 gives 0.1 and the first character shows
		// again.
		value = (value + Time.deltaTime * 8) % 4;
		GUI.Label(new Rect(position.x, position.y, 20, 24), "|/-\\".Substring((int)value, 1));
		GUI.Label(new Rect(position.x + 24, position.y, 300, 24), text);
		return value;
	}

	public static void ErrorMessage(Vector2 position, string text, float width, Texture2D icon)
	{
		GUI.DrawTexture(new Rect(position.x, position.y, 32, 32), icon);
		GUI.Label(new Rect(position.x + 40, position.y, width - 40, 80), text);
	}
}
