/*
 * Draws a titled 200×40 box 10 pixels in from the lower right screen corner while a title is set.
 * The two Show methods set the title and HideDock clears it. An empty title stops drawing, so
 * nothing is reported to MouseOverGUI.
 */
using UnityEngine;

public class DrawLowerRightDock : MonoBehaviour
{
	string dockTitle = string.Empty;

	public void ShowSkinnedAnimationInterface()
	{
		dockTitle = "Skinned Animation";
	}

	public void ShowMeshMorphInterface()
	{
		dockTitle = "Mesh Morph";
	}

	public void HideDock()
	{
		dockTitle = string.Empty;
	}

	void OnGUI()
	{
		if (dockTitle == string.Empty)
			return;
		// For example, on a 1024×768 screen the box starts at (814, 718).
		Rect dockRect = new Rect(Screen.width - 210, Screen.height - 50, 200, 40);
		GUI.Box(dockRect, dockTitle);
		MouseOverGUI.CheckRectangle(dockRect);
	}
}
