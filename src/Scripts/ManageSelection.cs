/*
 * Turns mouse clicks, drags and right-clicks into the shared selectedObjects list and highlights
 * it. It enables itself only while one of seven tools in ToolManager_v2 is on; Update then starts
 * DoSelectWithMouse on left press, which works with RectSelect for drags, or DoSelectByTags on
 * right press, which works with the SelectByTags popup. Both coroutines rebuild the list every
 * frame from a snapshot plus the helper's current picks and call UpdateVisibility. When a pick is
 * committed they broadcast an Apply message from the root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ManageSelection : MonoBehaviour {
	
	private RectSelect rectSelect;
	private SelectByTags selectByTags;
	private HandsFreeCamera_cs hfc;
	private ToolManager_v2 toolManager_v2;

	/// <summary>
	/// Set by a long click so the mouse-up handling in DoSelectWithMouse skips its one
	/// UpdateVisibility call, and cleared there.
	/// </summary>
	private bool bIgnoreMouseUpBecauseLongClickUsed;

	public List<Transform> selectedObjects = new List<Transform>();
	
	void Awake() {
		rectSelect = GetComponent<RectSelect>();
		selectByTags = GetComponent<SelectByTags>();
		hfc = FindObjectOfType(typeof(HandsFreeCamera_cs)) as HandsFreeCamera_cs;
		
		toolManager_v2 = FindObjectOfType(typeof(ToolManager_v2)) as ToolManager_v2;
		// Without a ToolManager_v2 no handlers are attached, so CheckForActiveTool never runs and
		// enabled keeps its scene value.
		if(toolManager_v2) {
			toolManager_v2.ButtonToggledOn += HandleToolManager_v2ButtonToggledOn;
			toolManager_v2.ButtonToggledOff += HandleToolManager_v2ButtonToggledOff;
		}
	}
	
	void HandleToolManager_v2ButtonToggledOff (StandardToolButton button) {
		CheckForActiveTool();
	}

	void HandleToolManager_v2ButtonToggledOn (StandardToolButton button) {
		CheckForActiveTool();
	}

	// tool activated or deactivated, decide if we need to manage selection
	void CheckForActiveTool() {
		// Clearing first means any tool switch drops the current selection and restores
		// appearances; the component then stays enabled, and Update keeps running, only if peel,
		// stick, explode, hide, transparent, opaque or implode is active.
		DoneWithSelection();
		enabled = false;
		if(toolManager_v2.IsButtonActive("peel")) {
			enabled = true;
		}
		if(toolManager_v2.IsButtonActive("stick")) {
			enabled = true;
		}
		if(toolManager_v2.IsButtonActive("explode")) {
			enabled = true;
		}
		if(toolManager_v2.IsButtonActive("hide")) {
			enabled = true;
		}
		if(toolManager_v2.IsButtonActive("transparent")) {
			enabled = true;
		}
		if(toolManager_v2.IsButtonActive("opaque")) {
			enabled = true;
		}
		if(toolManager_v2.IsButtonActive("implode")) {
			enabled = true;
		}
	}
	
	/// <summary>
	/// Object of the last plain click made while peel was active; a second plain click on it clears
	/// the selection instead of reselecting it.
	/// </summary>
	Transform LastSinglePick;

	void Update () {
		// Set again every frame while this component is enabled.
		hfc.overrideHandFreeCamrea = true;
		
		// Left clicks are ignored over GUI or while the tag list is shown, including its fade-out,
		// during which showGUI is still true.
		if(Input.GetMouseButtonDown(0) && !MouseOverGUI.mouseOverGUI && !selectByTags.showGUI) {
			StartCoroutine(DoSelectWithMouse());
		}
		if(Input.GetMouseButtonDown(1) && !MouseOverGUI.mouseOverGUI) {
			StartCoroutine(DoSelectByTags());
		}
	}
	
	/// <summary>
	/// Selects every Tags object whose list contains all tags of OfThisObject, including that
	/// object itself; if it has no tags, every Tags object matches. Highlighting is not refreshed
	/// here.
	/// </summary>
	public void SelectCommonTags(Transform OfThisObject) {
		Tags baseObject = OfThisObject.GetComponent<Tags>();
		if(!baseObject) {
			return;
		}
		
		selectedObjects.Clear();
		
		Tags[] allTags = FindObjectsOfType(typeof(Tags)) as Tags[];
		foreach(Tags objectTags in allTags) {
			bool found = true;
			foreach(string baseTag in baseObject.myTags) {
				if(!objectTags.myTags.Contains(baseTag)) {
					found = false;
					break;
				}
			}
			if(found) {
				selectedObjects.Add(objectTags.transform);
			}
		}
	}
	
	/// <summary>
	/// Collects renderers whose object has a collider not tagged Mark and no Tags component.
	/// </summary>
	public void SelectUntaggedObjects() {
		selectedObjects.Clear();
		
		Renderer[] renderers = FindObjectsOfType(typeof(Renderer)) as Renderer[];
		
		foreach(Renderer tr in renderers) {
			if(tr.transform.collider != null && tr.transform.collider.tag != "Mark" && tr.transform.GetComponent<Tags>() == null) {
				selectedObjects.Add(tr.transform);
			}
		}
	}
	
	IEnumerator DoSelectByTags() {
		selectByTags.ShowGUI();
		
		// Snapshot so Escape can restore the selection and each frame can add the tag matches on
		// top of it.
		List<Transform> initialSelection = new List<Transform>();
		foreach(Transform t in selectedObjects) {
			initialSelection.Add(t);
		}
		
		// When ShowGUI's ray hits, its FadeIn sets showGUI before returning, so this loop runs
		// until showGUI turns false or a key or click ends it.
		while(selectByTags.showGUI) {
			if(Input.GetKeyDown(KeyCode.Escape)) {
				selectedObjects = initialSelection;
				UpdateVisibility();
				selectByTags.HideGUI();
				yield break;
			}
			// Enter, a left click off the GUI, or scrolling off the GUI commits; && binds tighter
			// than ||, so the GUI check applies to the scroll test on its own.
			if(Input.GetKeyDown(KeyCode.Return) || (Input.GetMouseButtonDown(0) && !MouseOverGUI.mouseOverGUI) || Input.GetAxis("Mouse ScrollWheel") != 0 && !MouseOverGUI.mouseOverGUI) {
				selectByTags.HideGUI();
				transform.root.BroadcastMessage("ApplySelectByTag", SendMessageOptions.DontRequireReceiver);
				yield break;
			}
			
			// The list is rebuilt from scratch each frame, so unchecking a tag removes its matches
			// again.
			selectedObjects.Clear();
			
			foreach(Transform t in initialSelection) {
				if(!selectedObjects.Contains(t)) {
					selectedObjects.Add(t);
				}
			}
			
			foreach(Transform t in selectByTags.objectsSelectedByTags) {
				if(!selectedObjects.Contains(t)) {
					selectedObjects.Add(t);
				}
			}
			
			UpdateVisibility();
			
			yield return null;
		}
	}

	IEnumerator DoSelectWithMouse() {
		
		float movement = 0;
		
		Ray pickRay = MainCamera.current.ScreenPointToRay(Input.mousePosition);
		RaycastHit pickHit ;
		
		// Hit taken at press time; the click decision after release uses this hit, not the release
		// position.
		bool initialClickOnObject = Physics.Raycast(pickRay, out pickHit, MainCamera.current.farClipPlane);

		List<Transform> initialSelection = new List<Transform>();
		foreach(Transform t in selectedObjects) {
			// Mark-tagged objects are dropped from the carried-over selection.
			if(t.collider.tag != "Mark") {
				initialSelection.Add(t);
			}
		}
		
		rectSelect.StartRectSelect();
		
		while(Input.GetMouseButton(0)) {
			
			// Sums per-frame mouse axis deltas; a total under 2 after release counts as a click
			// rather than a drag.
			movement += new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y")).magnitude;
			
			selectedObjects.Clear();
			
			foreach(Transform t in initialSelection) {
				if(!selectedObjects.Contains(t)) {
					selectedObjects.Add(t);
				}
			}
			
			foreach(Transform t in rectSelect.objectsInRect) {
				if(!selectedObjects.Contains(t)) {
					selectedObjects.Add(t);
				}
			}
			
			UpdateVisibility();
			
			yield return null;
		}
		// Ends RectSelect's loop; its last objectsInRect stays in selectedObjects.
		rectSelect.doRectSelect = false;
		
		// non-rect selection
		if(movement < 2) {
			// Ctrl, Cmd or V toggles the clicked object without clearing the rest; Mark-tagged
			// objects are never added.
			if(	Input.GetKey("right ctrl") || Input.GetKey("left ctrl") || 
		 		Input.GetKey("right cmd") || Input.GetKey("left cmd") || Input.GetKey(KeyCode.V)) {
				if(initialClickOnObject) {
					if(selectedObjects.Contains(pickHit.transform)) {
						selectedObjects.Remove(pickHit.transform); 
					} else {
						if(pickHit.transform.collider.tag != "Mark") {
							selectedObjects.Add(pickHit.transform);
						}
					}
				}
			} else if(toolManager_v2.IsButtonActive("peel")&&LastSinglePick!=null&& LastSinglePick == pickHit.transform ){
					// if the last click was in the middle of a peel we want to peel back further
					// this works through the picking that sets LastSinglePick
					selectedObjects.Clear();
					// Resetting here means a third plain click reselects: click A selects it,
					// clicking A again clears, clicking A once more selects it again. With no hit,
					// pickHit.transform is null and never equals a non-null LastSinglePick.
					LastSinglePick = null;
			} else {
				// A plain click replaces the selection with the hit object, or empties it if
				// nothing or a Mark was hit; ApplySinglePick is broadcast only when something was
				// selected.
				selectedObjects.Clear();
				LastSinglePick = null;
				if(initialClickOnObject && pickHit.collider.tag != "Mark") {
					selectedObjects.Add(pickHit.transform);
					if (toolManager_v2.IsButtonActive("peel")) 
					{
						LastSinglePick = pickHit.transform;
					}
					transform.root.BroadcastMessage("ApplySinglePick", SendMessageOptions.DontRequireReceiver);
				}
			}
			if(bIgnoreMouseUpBecauseLongClickUsed)
			{
				bIgnoreMouseUpBecauseLongClickUsed = false;
			}
			else
			{
				UpdateVisibility();
			}
		}
		// rectangle selection
		else {			
			// On a drag, selectedObjects already holds the snapshot plus the rectangle picks from
			// the loop.
			transform.root.BroadcastMessage("ApplyRectangleSelect", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	 public void IgnoreRectSelect(){
		// Stops RectSelect's loop early; DoSelectWithMouse keeps rebuilding from the last
		// rectangle picks until release.
		rectSelect.doRectSelect = false;
	}
	public void DoneWithSelection() {
		LastSinglePick = null;
		selectedObjects.Clear();
		UpdateVisibility();
	}
	
	/// <summary>
	/// An empty selection restores every Appearance, even renderer-less or hidden ones; otherwise
	/// only objects with an enabled renderer are highlighted or restored, so hidden objects keep
	/// their state.
	/// </summary>
	public void UpdateVisibility() {
		Appearance[] allAppearanceObjects = FindObjectsOfType(typeof(Appearance)) as Appearance[];
		
		if(selectedObjects.Count == 0) {
			foreach(Appearance app in allAppearanceObjects) {
				app.RestoreApperance();
			}
			return;
		} 
		
		foreach(Appearance app in allAppearanceObjects) {
			if(app.renderer == null) {
				continue;
			}
			if(app.renderer.enabled) {
				if (selectedObjects.Contains(app.transform)) {
					app.HighlightForSelection();
				} else {
					app.RestoreApperance();
				}
			}
		}
	}	

    /// <summary>
    /// Opens the tag list on a long click when enabled and not over GUI, and sets the flag so the
    /// release handling skips one visibility refresh.
    /// </summary>
    void m_LongClickDetected(Vector3 mousePosition)
	{
		if(enabled&&!MouseOverGUI.mouseOverGUI)
		{
        StartCoroutine(DoSelectByTags());
			bIgnoreMouseUpBecauseLongClickUsed = true; 
		}
    }
}
