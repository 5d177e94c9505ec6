using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The "show" button acts once per click by unhiding the last hidden group. Alt-click lists all
/// hidden objects by name.
/// </summary>
public class UnhideActions : MonoBehaviour {
public GUISkin listGUI; // for list
public Vector2 offset = new Vector2();
private ListByName_GUI nameGUI;
private Dictionary<Transform,string> listedItems = new Dictionary<Transform, string>();
private ToolManager_v2 toolManagerV2;

void  Awake (){
 	nameGUI = (ListByName_GUI) FindObjectOfType ( typeof( ListByName_GUI) );
	
	toolManagerV2 = GetComponent<ToolManager_v2>();
	if (toolManagerV2)
	{
		toolManagerV2.ButtonToggledOn += HandleToolManagerV2ButtonToggledOn;
		toolManagerV2.ButtonAltClicked += HandleToolManagerV2ButtonAltClicked;
	}
}

void HandleToolManagerV2ButtonToggledOn (StandardToolButton button)
{
	if (button.toolName == "show")
	{
		UnhideLast();
		// Forcing the button back off lets the next click toggle it on again.
		toolManagerV2.ForceButtonOff(button);
	}	
}

void HandleToolManagerV2ButtonAltClicked (StandardToolButton button)
{
	if (button.toolName == "show")
	{
		ShowUnhideList(button.GetAbsPos());
	}
}

public void UnhideLast () {
	if (HiddenObjectManager.lastHiddenObjects.Count == 0) return;
	List<GameObject> newlyShown = new List<GameObject>();
	bool foundOne = false;
	// Find most recently hidden object still in the scene.
	for (int i=HiddenObjectManager.lastHiddenObjects.Count-1; i >= 0; i--) {
		newlyShown = HiddenObjectManager.lastHiddenObjects[i];
		// Only the first object of each group is checked against CSModelManager.children.
		if (CSModelManager.children.ContainsValue(newlyShown[0])) {
			foundOne = true;
			break;
		} 
	}
	// With nothing found, newlyShown holds the oldest group but is left untouched.
	if (foundOne)
	{
		// Undo state is stored before anything is reactivated.
		transform.root.BroadcastMessage("StoreStateForUndo");	
		foreach ( GameObject obj in newlyShown) {
			obj.active = true;
			Appearance myAppearance = obj.GetComponent<Appearance>();
			// Each object needs an Appearance; the fade runs on this component and starts from
			// alpha 0.
			StartCoroutine( myAppearance.RestoreFromHidden()); // fade in
		}
		// Only that group leaves the history; older groups stay for later calls.
		HiddenObjectManager.lastHiddenObjects.Remove(newlyShown);
	}
} 

public void UnhideAll () {
	if (HiddenObjectManager.lastHiddenObjects.Count == 0) return;
	List <List<GameObject>> allUnhidden = new List<List<GameObject>>();
	bool foundOne;
	// Find the object still in the scene and unhide
	foreach (List<GameObject> hiddenGroup in HiddenObjectManager.lastHiddenObjects) {
		foundOne = false;
		foreach (GameObject obj in hiddenGroup) {
			// Objects no longer in children stay inactive; a group with none found stays in the
			// history.
			if (CSModelManager.children.ContainsValue(obj)) {
				obj.active = true;
				Appearance myAppearance = obj.GetComponent<Appearance>();
				StartCoroutine( myAppearance.RestoreFromHidden()); // fade in
				foundOne = true;
			}
		}
		if (foundOne == true) {
			allUnhidden.Add (hiddenGroup);
		}
	}
	// Remove from the "hidden" lists
	foreach (List<GameObject> group in allUnhidden) {
		HiddenObjectManager.lastHiddenObjects.Remove(group);
	}
}

	
	/// <summary>
	/// gets all objects that are currently hidden, gets their associated names,
	/// gives the list to ListByName_GUI, then starts listening for the user to select names 
	/// from that list
	/// </summary>
	/// <param name='pos'>
	/// screen position of the tool button the list is shown next to
	/// </param>
	public void ShowUnhideList(Vector2 pos)
	{
		// what are the possible names in this list:
		nameGUI.baseNameList.Clear();
		
		// listedItems maps each listed object to its name
		listedItems.Clear ();

		// Build a list of hidden objects
		foreach (GameObject hiddenObject in CSModelManager.children.Values) {
			// The list comes from inactive children, not from the hide history, so objects
			// deactivated in other ways appear too.
			if (hiddenObject.active)
				continue;
			ObjectLabel objLabel =  hiddenObject.GetComponent <ObjectLabel>();
			if (!objLabel)
				continue;
			if ( !nameGUI.baseNameList.Contains( objLabel.primaryLabel ) ) {
				nameGUI.baseNameList.Add(objLabel.primaryLabel);
			} 
			listedItems.Add ( hiddenObject.transform, objLabel.primaryLabel );

		}
		
		nameGUI.emptyGroupFeedback = CSTermManager.GetLabelFromFrameAndLanguage(4686, CSTermManager.currentLanguage, "Nothing is hidden");
		nameGUI.title = CSTermManager.GetLabelFromFrameAndLanguage(4684, CSTermManager.currentLanguage, "Unhide Objects");
		nameGUI.buttonText = CSTermManager.GetLabelFromFrameAndLanguage(4685, CSTermManager.currentLanguage, "Unhide all objects");
		
		pos.x += 145; // this needs to be offset so the list appears in front of the button.
		pos.y -= 4; // this is also ugly and won't work on all screen sizes.
		nameGUI.ShowNameList(pos, "unhide");
		
		StartCoroutine ( ListenForNameGUIChanges() );
		
	}
	
	IEnumerator ListenForNameGUIChanges()
	{
		// The "unhide" latch must match the one passed to ShowNameList.
		while (nameGUI.showList && nameGUI.latchedTo == "unhide")
		{
			yield return null;
			if (nameGUI.clickedOn.Count > 0)
			{
				transform.root.BroadcastMessage("StoreStateForUndo");				
				List<Transform> clickecObjects = new List<Transform> ();
				// build a list of the transforms whose names were clicked
				foreach (KeyValuePair<Transform, string> pair in listedItems) {
					if ( nameGUI.clickedOn.Contains(pair.Value) ) {
						clickecObjects.Add (pair.Key);
					}
				}
				if (clickecObjects.Count > 0 )
				{
					foreach (Transform t in clickecObjects) {
						// Dropping the object from every hide group keeps UnhideLast from handling
						// it again.
						HiddenObjectManager.UnhideObject(t.gameObject);
						t.gameObject.active = true;
						Appearance myAppearance = t.GetComponent<Appearance>();
						StartCoroutine( myAppearance.RestoreFromHidden()); // fade in
					}
				}
				nameGUI.clickedOn.Clear (); // so we're ready for the next one	
			}
		}
	}
	
}
