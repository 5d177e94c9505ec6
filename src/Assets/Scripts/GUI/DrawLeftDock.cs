/*
 * Draws the top-left dock, shifted right by xOffset. It holds a Session Manager toggle, a New
 * Session button, and the tool buttons of ToolManager_v2 with their tooltips. sessionManagerState
 * tracks whether the session manager was opened, and other code can set it with
 * SetSessionManagerState.
 */
using UnityEngine;

public class DrawLeftDock : MonoBehaviour
{
	public GUISkin stdSkin;
	public float xOffset;

	bool sessionManagerState;
	DrawSessionManager sessionManagerGUI;
	ToolManager_v2 toolManager;
	ToolTipManager toolTipManager;

	public float GetXOffset()
	{
		return xOffset;
	}

	public void SetSessionManagerState(bool state)
	{
		sessionManagerState = state;
	}

	void Awake()
	{
		// DrawSessionManager and ToolTipManager must be on this same object, as Scenes puts them
		// on GUI; ToolManager_v2 may be on any object.
		sessionManagerGUI = GetComponent<DrawSessionManager>();
		toolManager = FindObjectOfType(typeof(ToolManager_v2)) as ToolManager_v2;
		toolTipManager = GetComponent<ToolTipManager>();
	}

	void OnGUI()
	{
		GUI.skin = stdSkin;
		GUI.depth = 9;
		// Starts at -8 so the box's top and left edges lie off screen.
		Rect dockRect = new Rect(-8, -8, 412 + xOffset, 46);
		GUI.Box(dockRect, string.Empty);

		bool state = GUI.Toggle(new Rect(232 + xOffset, 5, 164, 28), sessionManagerState, CSTermManager.GetLabelFromFrameAndLanguage(4522, CSTermManager.currentLanguage, "Session Manager"));
		if(state != sessionManagerState)
		{
			sessionManagerState = state;
			// Opening only enables the component, while closing goes through HideSessionManager.
			if(state) sessionManagerGUI.enabled = true;
			else sessionManagerGUI.HideSessionManager();
		}
		// The button is always drawn, but a click only acts while the session manager is closed.
		if(GUI.Button(new Rect(60 + xOffset, 5, 164, 28), CSTermManager.GetLabelFromFrameAndLanguage(4523, CSTermManager.currentLanguage, "New Session")) && !sessionManagerState)
		{
			sessionManagerState = true;
			StartCoroutine(sessionManagerGUI.OpenToNewSession());
		}

		// tool buttons
		foreach(StandardToolButton button in toolManager.buttonList)
		{
			if(button.isHidden) continue;
			button.DrawButton();
			MouseOverGUI.CheckRectangle(button.getButtonRect());
			if(button.MouseOverButton())
				toolTipManager.ShowToolTip(button.toolName, new Vector2(button.buttonPositon.x + button.buttonSize.x + 6, button.buttonPositon.y + 6), false);
		}

		MouseOverGUI.CheckRectangle(dockRect);
	}
}
