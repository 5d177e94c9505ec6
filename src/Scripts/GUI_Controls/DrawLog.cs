/*
 * Draws LogManager's entries, newest first, as 20-pixel rows in a scrolling 600×300 box at the top
 * right whenever LogManager.showLog is set. A locked log turns showLog back on every frame, so it
 * cannot be hidden.
 */
using UnityEngine;

public class DrawLog : MonoBehaviour
{
	Vector2 scroll;

	void OnGUI()
	{
		if (LogManager.lockLog)
			LogManager.showLog = true;
		if (!LogManager.showLog)
			return;

		Rect window = new Rect(Screen.width - 610, 40, 600, 300);
		GUI.Box(window, "Log");
		int count = LogManager.logItems.Count;
		// The content height is count × 20 against a view 270 pixels tall, so scrolling starts
		// beyond 13 rows.
		scroll = GUI.BeginScrollView(new Rect(window.x + 5, window.y + 25, window.width - 10, window.height - 30), scroll, new Rect(0, 0, window.width - 30, count * 20));
		for (int i = 0; i < count; i++)
			GUI.Label(new Rect(0, i * 20, window.width - 30, 20), LogManager.logItems[count - 1 - i]);
		GUI.EndScrollView();
		MouseOverGUI.CheckRectangle(window);
	}
}
