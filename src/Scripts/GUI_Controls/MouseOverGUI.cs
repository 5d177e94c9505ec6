using UnityEngine;

// true while the mouse was over a GUI window in the GUI pass of the last (or the current) frame
public static class MouseOverGUI {

	/// <summary>
	/// Using -2 keeps the getter false even at frame 0, where frameCount - 1 is -1.
	/// </summary>
	private static int overFrame = -2;

	public static bool mouseOverGUI {
		get { return overFrame >= Time.frameCount - 1; }
		set { overFrame = value ? Time.frameCount : -2; }
	}

	public static void CheckRectangle(Rect rect) {
		if (Utilities.MouseInGuiRect(rect)) {
			mouseOverGUI = true;
		}
	}
}
