using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Stick tool: it moves selected or listed objects back to their home position, and works only
/// while the "stick" button is on.
/// </summary>
public class Stick_MouseInput : MonoBehaviour {
public Texture2D myIcon;
private DoStick_cs stickScript; // so we can call its Stick() method
private ListByName_GUI nameGUI;
private ManageSelection selectionManager;
private Dictionary<Transform,string> listedItems = new Dictionary<Transform, string>();
private ToolManager_v2 toolManagerV2;

void  Awake (){
	nameGUI = GetComponent<ListByName_GUI> ();
	stickScript = FindObjectOfType(typeof(DoStick_cs)) as DoStick_cs; 
	selectionManager = FindObjectOfType(typeof(ManageSelection)) as ManageSelection;
	
	toolManagerV2 = GetComponent<ToolManager_v2>();
	if (toolManagerV2)
	{
		toolManagerV2.ButtonToggledOff += HandleToolManagerV2ButtonToggledOff;
		toolManagerV2.ButtonToggledOn += HandleToolManagerV2ButtonToggledOn;
		toolManagerV2.ButtonAltClicked += HandleToolManagerV2ButtonAltClicked;
	}
}

void HandleToolManagerV2ButtonToggledOn (StandardToolButton button)
{
	if (button.toolName == "stick")
	{
		// Unity skips OnGUI on disabled components, so the cursor icon shows only while the tool
		// is on.
		enabled = true;
	}	
}

void HandleToolManagerV2ButtonToggledOff (StandardToolButton button)
{
	if (button.toolName == "stick")
	{
		enabled = false;
	}
}

void HandleToolManagerV2ButtonAltClicked (StandardToolButton button)
{
	if (button.toolName == "stick")
	{
		ShowStickList(button.GetAbsPos());
	}
}

public void ApplySelectByTag () {
if (!enabled) return;
StickSelectedObjects ();
}

public void ApplyRectangleSelect () {
if (!enabled) return;
StickSelectedObjects ();
}

public void ApplySinglePick (){
if (!enabled) return; 
StickSelectedObjects ();
}


private void StickSelectedObjects () {
	if (selectionManager.selectedObjects.Count == 0) return;
	// Undo state is stored before any position changes, and not at all for an empty selection.
	transform.root.BroadcastMessage("StoreStateForUndo");
	foreach (Transform selectedObject in selectionManager.selectedObjects) {
		// The Contains check keeps duplicates out, although Stick clears the list anyway.
		if ( !stickScript.stickUs.Contains(selectedObject) ) {
			stickScript.stickUs.Add ( selectedObject );
		}
	}
	stickScript.Stick();
	selectionManager.DoneWithSelection ();
}

/// <summary>
/// gets all transforms that are away from their home position, gets their associated names,
/// gives the list to ListByName_GUI, then starts listening for the user to select names 
/// from that list
/// </summary>
/// <param name='pos'>
/// screen position of the tool button the list is shown next to
/// </param>
public void ShowStickList(Vector2 pos)
{
	OriginalPosition[] allMovedObjects = FindObjectsOfType( typeof(OriginalPosition) ) as OriginalPosition[];
	listedItems.Clear();
	nameGUI.baseNameList.Clear();
	foreach (OriginalPosition obj in allMovedObjects) {
		if(obj.gameObject.active == false)
			continue;
		// Only objects more than 0.1 units from home count as moved.
		if ( Vector3.Distance (obj.homePosition, obj.transform.position) > 0.1 &&
		     obj.gameObject.active )
		{
			ObjectLabel objLabel = obj.GetComponent <ObjectLabel>();
			if (objLabel == null)
				continue;
			if ( !nameGUI.baseNameList.Contains( objLabel.primaryLabel ) ) {
				nameGUI.baseNameList.Add(objLabel.primaryLabel);
			} 
			// Several objects can share one label; the name is listed once, and clicking it sticks
			// all of them.
			listedItems.Add ( obj.transform, objLabel.primaryLabel );
		}
	}
	nameGUI.emptyGroupFeedback = CSTermManager.GetLabelFromFrameAndLanguage(4687, CSTermManager.currentLanguage, "Nothing is moved");
	nameGUI.title = "Stick Objects";
	nameGUI.buttonText = "Stick All Objects";
	
	// These offsets are in screen pixels, e.g. a button at (10, 200) puts the list at (155, 196).
	pos.x += 145; // this needs to be offset so the list appears in front of the button.
	pos.y -= 4; // this is also ugly and won't work on all screen sizes.
	nameGUI.ShowNameList(pos, "stick");
	
	StartCoroutine ( ListenForNameGUIChanges() );
}

/// <summary>
/// ListenForNameGUIChanges checks every frame
/// </summary>
IEnumerator ListenForNameGUIChanges()
{
	// The loop ends once the list closes or another tool takes it over.
	while (nameGUI.showList && nameGUI.latchedTo == "stick")
	{
		yield return null;
		if (nameGUI.clickedOn.Count <= 0) continue;
		transform.root.BroadcastMessage("StoreStateForUndo");
		foreach (KeyValuePair<Transform, string> pair in listedItems) {
			if ( nameGUI.clickedOn.Contains(pair.Value) ) {
				stickScript.stickUs.Add(pair.Key);
			}
		}
		
		// This must run before Stick(), which empties stickUs; afterwards nothing stuck can be
		// picked again.
		foreach (Transform t in stickScript.stickUs) {
			listedItems.Remove (t);
		}
		
		stickScript.Stick();
		
		nameGUI.clickedOn.Clear (); // so we're ready for the next one		
	}
}

void OnGUI () {
 	if (!MouseOverGUI.mouseOverGUI)
 	{
 		// GUI y runs top-down and mouse y runs bottom-up, hence Screen.height minus the mouse y.
 		GUI.DrawTexture (new Rect(Input.mousePosition.x+5, Screen.height-Input.mousePosition.y-10, 32, 32), myIcon);
 	}
 }
}
