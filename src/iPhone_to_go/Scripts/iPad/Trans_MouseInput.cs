/*
 * Runs the "transparent" tool: ToolManager_v2 button events switch this component on and off.
 * While it is on, each selection callback sets the selected objects' Appearance opacity to 0.5 and
 * then closes the selection. An alt-click instead lists the labels of fully opaque objects through
 * ListByName_GUI, and a coroutine applies each clicked name. Undo state is broadcast before every
 * change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Trans_MouseInput : MonoBehaviour {
public Texture2D myIcon;
private ManageSelection selection;
private ListByName_GUI nameGUI;
private ManageSelection selectionManager;
/// <summary>
/// Several objects can share one label, so clicking a name makes all of them transparent.
/// </summary>
private Dictionary<Transform,string> listedItems = new Dictionary<Transform, string>();
private ToolManager_v2 toolManagerV2;

	void  Awake () {
		nameGUI = GetComponent<ListByName_GUI> ();
		selectionManager = FindObjectOfType(typeof(ManageSelection)) as ManageSelection;
	
		toolManagerV2 = GetComponent<ToolManager_v2>();
		if (toolManagerV2)
		{
			toolManagerV2.ButtonToggledOff += HandleToolManagerV2ButtonToggledOff;
			toolManagerV2.ButtonToggledOn += HandleToolManagerV2ButtonToggledOn;
			toolManagerV2.ButtonAltClicked += HandleToolManagerV2ButtonAltClicked;
		}
	}
	
	/// <summary>
	/// Enabling this component also lets OnGUI draw the cursor icon.
	/// </summary>
	void HandleToolManagerV2ButtonToggledOn (StandardToolButton button)
	{
		if (button.toolName == "transparent")
		{
			enabled = true;
		}	
	}
	
	void HandleToolManagerV2ButtonToggledOff (StandardToolButton button)
	{
		if (button.toolName == "transparent")
		{
			enabled = false;
		}
	}
	
	void HandleToolManagerV2ButtonAltClicked (StandardToolButton button)
	{
		if (button.toolName == "transparent")
		{
			ShowTransList(button.GetAbsPos());
		}
	}

	public void ApplySelectByTag () {
	if (!enabled) return;
	TransSelectedObjects ();
	}
	
	public void ApplyRectangleSelect () {
	if (!enabled) return;
	TransSelectedObjects ();
	}
	
	public void ApplySinglePick (){
	if (!enabled) return; 
	TransSelectedObjects ();
	}
	
	private void TransSelectedObjects () {
		// An empty selection returns before the undo snapshot, so no empty undo step is stored.
		if (selectionManager.selectedObjects.Count == 0) return;
		transform.root.BroadcastMessage("StoreStateForUndo");
		foreach (Transform selectedObject in selectionManager.selectedObjects) {
			Appearance selectedApp = selectedObject.GetComponent<Appearance>();
			// Objects without an Appearance are skipped, but they are still released by
			// DoneWithSelection.
			if (selectedApp)
			selectedApp.opacity = 0.5f;
		}
		selectionManager.DoneWithSelection ();

	}

	public void ShowTransList(Vector2 pos)
	{
		Appearance[] opaqueAppearance = FindObjectsOfType( typeof(Appearance) ) as Appearance[];
		listedItems.Clear ();
		nameGUI.baseNameList.Clear();
		foreach (Appearance myAppearance in opaqueAppearance) {
			// This is an exact comparison, so objects at 0.5 or part way through a fade are left
			// out.
			if (myAppearance.opacity == 1.0f)
			{
				ObjectLabel objLabel =  myAppearance.transform.GetComponent <ObjectLabel>();
				if(objLabel)
				{
					if ( !nameGUI.baseNameList.Contains( objLabel.primaryLabel ) ) {
							nameGUI.baseNameList.Add(objLabel.primaryLabel);
						}
						listedItems.Add ( myAppearance.transform, objLabel.primaryLabel );
				}
			}
		}
	
		
		
		nameGUI.emptyGroupFeedback = CSTermManager.GetLabelFromFrameAndLanguage(4690, CSTermManager.currentLanguage, "Nothing is opaque");
		nameGUI.title = CSTermManager.GetLabelFromFrameAndLanguage(4688, CSTermManager.currentLanguage, "Make Objects Transparent");
		nameGUI.buttonText = CSTermManager.GetLabelFromFrameAndLanguage(4689, CSTermManager.currentLanguage, "Make All Objects Transparent");
			
		// For example, a button at (20, 300) places the list at (165, 296).
		pos.x += 145; // this needs to be offset so the list appears in front of the button.
		pos.y -= 4; // this is also ugly and won't work on all screen sizes.
		// The "trans" key must match the loop condition below, so the coroutine stops once the
		// list closes or another tool latches it.
		nameGUI.ShowNameList(pos, "trans");
		
		StartCoroutine ( ListenForNameGUIChanges() );
		
	}
	
	IEnumerator ListenForNameGUIChanges()
	{
		while (nameGUI.showList && nameGUI.latchedTo == "trans")
		{
			yield return null;
			if (nameGUI.clickedOn.Count > 0)
			{
				transform.root.BroadcastMessage("StoreStateForUndo");				
				// Matches are collected first because removing from listedItems while iterating
				// over it would throw.
				List<Transform> picked = new List<Transform> ();
				// build a list of transform and remove them from the originals
				foreach (KeyValuePair<Transform, string> pair in listedItems) {
					if ( nameGUI.clickedOn.Contains(pair.Value) ) {
						Appearance myAppearance = pair.Key.GetComponent<Appearance>();
						myAppearance.opacity = 0.5f;
						picked.Add (pair.Key);
					}
				}
				
				// Remove all the used ones from the relevant lists.
				foreach (Transform t in picked) {
					// Removed objects are not changed again if their name is clicked a second
					// time.
					listedItems.Remove (t);
				}
				
				nameGUI.clickedOn.Clear (); // so we're ready for the next one	
			}
		}
	}
			
	
	void OnGUI () {
	 	if (!MouseOverGUI.mouseOverGUI)
	 	{
	 		// The y value is flipped because the mouse origin is bottom-left and the GUI origin is
	 		// top-left. For example, a mouse at (100, 50) on a 768-pixel-high screen gives a rect
	 		// at (105, 708).
	 		GUI.DrawTexture (new Rect(Input.mousePosition.x+5, Screen.height-Input.mousePosition.y-10, 32, 32), myIcon);
	 	}
	 }
}
