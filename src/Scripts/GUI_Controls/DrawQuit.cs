/*
 * Shows a centred 260×100 quit confirmation for as long as this component is enabled. Show enables
 * it, Cancel disables it and Quit calls Application.Quit. The box is reported to MouseOverGUI.
 */
using UnityEngine;

public class DrawQuit : MonoBehaviour
{
	public GUISkin stdSkin;

	public void Show()
	{
		enabled = true;
	}

	void OnGUI()
	{
		GUI.skin = stdSkin;
		GUI.depth = 1;

		// Integer division centres the box: on 1024×768 it starts at (382, 334).
		Rect windowRect = new Rect((Screen.width - 260) / 2, (Screen.height - 100) / 2, 260, 100);
		GUI.Box(windowRect, string.Empty);
		GUI.BeginGroup(windowRect);

		GUI.Label(new Rect(15, 15, 230, 20), "Quit Cyber Science?");

		if(GUI.Button(new Rect(15, 60, 110, 25), "Cancel"))
			enabled = false;

		if(GUI.Button(new Rect(135, 60, 110, 25), "Quit"))
			Application.Quit();

		GUI.EndGroup();
		MouseOverGUI.CheckRectangle(windowRect);
	}
}
