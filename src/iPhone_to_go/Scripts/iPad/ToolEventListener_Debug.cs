/*
 * Logs every toggle-on, toggle-off and alt-click event raised by the ToolManager_v2 on the same
 * GameObject, naming the button's tool.
 */
using UnityEngine;

public class ToolEventListener_Debug : MonoBehaviour {

private ToolManager_v2 tm;
	private void Start ()
	{
		// Needs a ToolManager_v2 on this GameObject; subscription happens in Start, so earlier
		// events are not logged.
		tm = GetComponent<ToolManager_v2>();
		
		tm.ButtonAltClicked += HandleTmButtonAltClicked;
		tm.ButtonToggledOff += HandleTmButtonToggledOff;
		tm.ButtonToggledOn += HandleTmButtonToggledOn;		
	}
	
	private void HandleTmButtonToggledOn (StandardToolButton button)
	{
		Debug.Log("Toggle " + button.toolName + " on");
	}
	
	private void HandleTmButtonToggledOff (StandardToolButton button)
	{
		Debug.Log("Toggle " + button.toolName + " off");
	}
	
	private void HandleTmButtonAltClicked (StandardToolButton button)
	{
		Debug.Log ("Alt click on " + button.toolName);
	}
}
