/*
 * Makes objects fully opaque by setting Appearance.opacity to 1, either for the current selection
 * or by label from a list. The "opaque" tool button enables and disables the component, and the
 * selection callbacks do nothing while it is disabled. Alt-clicking the button fills
 * ListByName_GUI with the labels of transparent objects. A coroutine then polls the list's clicks
 * each frame for as long as the list stays latched to "opaque". listedItems is the state shared
 * between the list builder and that coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 * Make objects opaque
 */

public class Opaque_MouseInput : MonoBehaviour {
	
	public Texture2D myIcon;
	
	private ListByName_GUI nameGUI;
	private ManageSelection selectionManager;
	private ToolManager_v2 toolManagerV2;	
		
	/// <summary>
	/// Maps each transparent, labelled transform to its primary label. Several transforms can share
	/// one label.
	/// </summary>
	private Dictionary<Transform, string> listedItems = new Dictionary<Transform, string>();
	
	
	void Awake () {
		nameGUI = GetComponent<ListByName_GUI>();
		selectionManager = FindObjectOfType(typeof(ManageSelection)) as ManageSelection;
		toolManagerV2 = GetComponent<ToolManager_v2>();
        if (toolManagerV2) {
            toolManagerV2.ButtonToggledOff += HandleToolManagerV2ButtonToggledOff;
            toolManagerV2.ButtonToggledOn += HandleToolManagerV2ButtonToggledOn;
            toolManagerV2.ButtonAltClicked += HandleToolManagerV2ButtonAltClicked;
        }
	}
	
	void HandleToolManagerV2ButtonToggledOn (StandardToolButton button)
	{
		if (button.toolName == "opaque"){
			enabled = true;
		}
	}

	void HandleToolManagerV2ButtonToggledOff (StandardToolButton button)
	{
		if (button.toolName == "opaque"){
			enabled = false;
		}
	}

	void HandleToolManagerV2ButtonAltClicked (StandardToolButton button)
	{
		if (button.toolName == "opaque") {
			ShowOpaqueList(button.GetAbsPos());
		}
	}

    public void ApplySelectByTag() {  
		if (!enabled){ return; }
		
		OpaqueSelectedObjects();
	}
	
	public void ApplyRectangleSelect() {  
		if (!enabled){ return; }
		
		OpaqueSelectedObjects();
	}
	
    public void ApplySinglePick() {  
		if (!enabled){ return; }
		
		OpaqueSelectedObjects();
	}	
	
	void OpaqueSelectedObjects() {
		
		if (selectionManager.selectedObjects.Count > 0){
			// Undo state is stored only when there is something to change, but the selection is
			// handed back in either case.
			transform.root.BroadcastMessage("StoreStateForUndo");
			
			foreach(Transform g in selectionManager.selectedObjects){
				Appearance app = g.GetComponent<Appearance>();
				// Selected objects without an Appearance are skipped.
				if (app){
					app.opacity = 1;					
				}
			}
		}
		
		selectionManager.DoneWithSelection();	
	}
	
	public void ShowOpaqueList(Vector2 pos){
		// Any Appearance with opacity below 1 counts as transparent.
		Appearance[] apps = FindObjectsOfType(typeof(Appearance)) as Appearance[];
		
		listedItems.Clear();
		nameGUI.baseNameList.Clear();
		foreach(Appearance app in apps){
			if (app.opacity < 1){
				ObjectLabel objLabel = app.transform.GetComponent<ObjectLabel>();
				
				if (objLabel){
					// Each label appears once in the list even when several objects carry it,
					// while listedItems keeps every transform.
					if (!nameGUI.baseNameList.Contains(objLabel.primaryLabel)){
						nameGUI.baseNameList.Add(objLabel.primaryLabel);
					}
					listedItems.Add(app.transform, objLabel.primaryLabel);
				}
			}
		}
		
		nameGUI.emptyGroupFeedback = CSTermManager.GetLabelFromFrameAndLanguage(4693, CSTermManager.currentLanguage, "Nothing is transparent");
		nameGUI.title = CSTermManager.GetLabelFromFrameAndLanguage(4691, CSTermManager.currentLanguage, "Make Objects Opaque");
		nameGUI.buttonText = CSTermManager.GetLabelFromFrameAndLanguage(4692, CSTermManager.currentLanguage, "Make All Objects Opaque");
		pos.x += 145;	// list shows to left or right
		pos.y -= 4;
		nameGUI.ShowNameList(pos, "opaque");
		StartCoroutine(ListenForNameGUIChanges());
	}


	private IEnumerator ListenForNameGUIChanges(){
			
		// The loop ends once the list is hidden or another tool latches it.
		while (nameGUI.showList && nameGUI.latchedTo == "opaque"){
			
			yield return null;

			if (nameGUI.clickedOn.Count > 0) { // there is a new selection
				transform.root.BroadcastMessage("StoreStateForUndo");
							
				List<Transform> picked = new List<Transform>();
				foreach ( KeyValuePair<Transform,string> pair in listedItems){
					// One click on a label makes every listed transform with that label opaque;
					// two objects labelled "Rib", for example, both change.
					if ( nameGUI.clickedOn.Contains(pair.Value) ) {
						Appearance myAppearance = pair.Key.GetComponent<Appearance>();
						myAppearance.opacity = 1f;
						picked.Add(pair.Key);
					}
				}
				// Removal happens after the loop because removing entries while enumerating the
				// Dictionary throws InvalidOperationException.
				foreach(Transform t in picked){
					listedItems.Remove(t);
				}			
							
				// Cleared so the same clicks are not applied again next frame.
				nameGUI.clickedOn.Clear();
			}
		}
	}
	
	void OnGUI () {
		if (!MouseOverGUI.mouseOverGUI) {
			// Input.mousePosition has y up from the bottom of the screen, so Screen.height minus y
			// converts it to GUI space; the icon sits 5 pixels right of and 10 pixels above the
			// cursor.
			GUI.DrawTexture(new Rect(Input.mousePosition.x + 5, Screen.height - Input.mousePosition.y - 10, 32, 32), myIcon);
		}
	}
}
