/*
 * Shows a floating text label beside the mouse for whichever labelled object is under the cursor,
 * while the "label" tool is on. Tool-button events from ToolManager_v2 turn the component on and
 * off. Each frame, Update raycasts from the cursor and builds the text: a custom label for the
 * current language from the session if one exists, otherwise the object's primary label, with an
 * optional index prefix. OnGUI then draws the text that Update left behind.
 */
using UnityEngine;
using System.Collections.Generic;


public class ObjectLabel_2d : MonoBehaviour {

    public GUISkin skin;
	
	/// <summary>
	/// Taken from the same GameObject; if it is missing, no tool events are hooked up, so nothing
	/// here changes the enabled state.
	/// </summary>
	private ToolManager_v2 toolManagerV2;	
	private objectLabel_Edit editLabels;
    private SessionManager sessionManager;
    private OutputLabels outputLabels;

    /// <summary>
    /// Update writes displayLabel, labelWidth and showLabel, and OnGUI reads them in the same
    /// frame.
    /// </summary>
    private string displayLabel;
    private float labelWidth;
    private bool showLabel;
	
	// Use this for initialization
	void Awake(){
        editLabels = FindObjectOfType(typeof(objectLabel_Edit)) as objectLabel_Edit;
        sessionManager = FindObjectOfType(typeof(SessionManager)) as SessionManager;
		toolManagerV2 = GetComponent<ToolManager_v2>();
        outputLabels = FindObjectOfType(typeof(OutputLabels)) as OutputLabels;

        if (toolManagerV2){
            toolManagerV2.ButtonToggledOff += HandleToolManagerV2ButtonToggledOff;
            toolManagerV2.ButtonToggledOn += HandleToolManagerV2ButtonToggledOn;
            toolManagerV2.ButtonAltClicked += HandleToolManagerV2ButtonAltClicked;
        }
	}
	
	void HandleToolManagerV2ButtonToggledOn (StandardToolButton button)
	{
		if (button.toolName == "label"){
			enabled = true;
		}
	}

	void HandleToolManagerV2ButtonToggledOff (StandardToolButton button)
	{
		if (button.toolName == "label"){
			enabled = false;
		}
	}

	void HandleToolManagerV2ButtonAltClicked (StandardToolButton button)
	{
		if (button.toolName == "label"){
			// Alt-clicking the label tool asks the tool manager to switch the button on if this
			// component is off, and it also opens the label editor.
			if (!enabled){ toolManagerV2.ForceButtonOn(button); }
			if (!editLabels.enabled) { editLabels.enabled = true; }
		}
	}

	void Update () {
		// Reset first so that every early return, such as the cursor being over GUI or nothing
		// being hit, hides the label for this frame.
		showLabel = false;
        if (MouseOverGUI.mouseOverGUI) { return; }
		
		Ray screenRay = MainCamera.current.ScreenPointToRay(Input.mousePosition);
		RaycastHit screenHit;
		if ( Physics.Raycast( screenRay, out screenHit, MainCamera.current.farClipPlane)){
			ObjectLabel screenLabel = screenHit.transform.GetComponent<ObjectLabel>();
			if (screenLabel){

                // do we have a custom label?
                bool hasCustom = false;
                // The first custom label whose object name and language both match wins. The match
                // is on GameObject.name, so objects with the same name share a custom label.
                foreach (CustomLabel clab in sessionManager.currentSession.customLabels){
                    if ((clab.objectName == screenHit.transform.gameObject.name) && (clab.language == CSTermManager.currentLanguage)){
                        hasCustom = true;
                        displayLabel = clab.customLabel;
                        break;
                    }
                }
                if (!hasCustom){ displayLabel = screenLabel.primaryLabel; }
                
                // do we have a part index setting?
                if (outputLabels.ShowIndex()) {
                    // idx counts entries in the enumeration order of CSModelManager.children. For
                    // example, if the hovered object is the third entry and its label is "Heart",
                    // the text becomes "2: Heart". If the object is not in the dictionary, no
                    // prefix is added.
                    int idx = 0;
                    int result = 0;
                    bool foundIdx = false;
                    foreach (KeyValuePair<string, GameObject> pair in CSModelManager.children) {
                        if (pair.Value == screenHit.transform.gameObject) {
                            foundIdx = true;
                            result = idx;
                            break;
                        }
                        idx++;
                    }
                    
                    if (foundIdx) {
                        displayLabel = result.ToString() + ": " + displayLabel;
                    }
                }
                // The width is measured with the skin's "label" style so the draw rectangle fits
                // the text; the height stays fixed at 32.
                labelWidth = skin.GetStyle("label").CalcSize(new GUIContent(displayLabel)).x;
                showLabel = true;
			}
		}
	}
	
	void OnGUI(){
		if (showLabel){
			GUI.skin = skin;
			Vector2 pos = GUIUtility.ScreenToGUIPoint(Event.current.mousePosition);
			// The rectangle starts at the cursor's x and 27 pixels above the cursor's y in GUI
			// space.
			GUI.Label( new Rect( pos.x, pos.y - 27, labelWidth, 32), displayLabel);
		}
        
	}
	
}
