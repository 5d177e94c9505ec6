/*
 * Converts the mouse position from screen coordinates, where y counts up from the bottom, to GUI
 * coordinates, where y counts down from the top. It also tests that position against a GUI
 * rectangle.
 */
using UnityEngine;

public static class Utilities
{
	public static Vector2 MouseInGUICoordinates()
	{
		return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
	}

	public static bool MouseInGuiRect(Rect rect)
	{
		return rect.Contains(MouseInGUICoordinates());
	}
}
