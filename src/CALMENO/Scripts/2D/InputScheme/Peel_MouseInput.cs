using UnityEngine;
using System.Collections;

/* Register drag gesture
 * Select parts to peel
 * Store state for undo
 * Other scripts handle scroll wheel during peel
 * Roll lock stuff... 
 */
 

public class Peel_MouseInput : MonoBehaviour {
	
	public Texture2D peelIcon;
	
	private DoPeel_cs peelScript;
	private HandsFreeCamera_cs hfc;
	private ManageSelection selectionManager;
	private ToolManager_v2 toolManagerV2;	
	
	private bool _isPeeling;	// child scripts can query these to see if a peel is in progress
	private bool _isZPeeling;	// child scripts can query these to see if a peel is in progress
	
	// roll locking
	private bool rollLocked;
	private float rollCountdownTimer = -1.0f;	// timer keeps track of how long since the last scroll tick; need something to finish peel or roll when lock times out
	private float rollTimeWindow = 0.5f;
	
	public bool isPeeling {
		get { return _isPeeling; }
		set { _isPeeling = value; }
	}
	
	public bool isZPeeling {
		get { return _isZPeeling; }
		set { _isZPeeling = value; }
	}
	
	void Awake () {
		peelScript = FindObjectOfType(typeof(DoPeel_cs)) as DoPeel_cs;
		hfc = FindObjectOfType(typeof(HandsFreeCamera_cs)) as HandsFreeCamera_cs;	
		selectionManager = FindObjectOfType(typeof(ManageSelection)) as ManageSelection;
		toolManagerV2 = GetComponent<ToolManager_v2>();
		if (toolManagerV2){
			toolManagerV2.ButtonToggledOff += HandleToolManagerV2ButtonToggledOff;
			toolManagerV2.ButtonToggledOn += HandleToolManagerV2ButtonToggledOn;
		}
	}

	void HandleToolManagerV2ButtonToggledOn (StandardToolButton button)
	{
		if (button.toolName == "peel"){ enabled = true; }
	}

	void HandleToolManagerV2ButtonToggledOff (StandardToolButton button)
	{
		if (button.toolName == "peel"){ enabled = false; }
	}

	/// <summary>
	/// Switching the tool off leaves no peel flag or roll lock set.
	/// </summary>
	void OnDisable () {
		_isPeeling = false;
		rollLocked = false;
	}

	void Update () {
		// One drag coroutine per press; it runs until the button is released.
		if ( Input.GetMouseButtonDown(0) && !MouseOverGUI.mouseOverGUI ){
			StartCoroutine(HandleMouseDrag());
		}

		// _isZPeeling keeps a second scroll coroutine from starting while one runs.
		if ( Input.GetAxis("Mouse ScrollWheel") != 0 && !_isZPeeling && !MouseOverGUI.mouseOverGUI ){
			StartCoroutine(HandleZPeel());
		}
	}
		
	void OnGUI () {
		if (! MouseOverGUI.mouseOverGUI){
			GUI.DrawTexture(new Rect(Input.mousePosition.x + 5, Screen.height - Input.mousePosition.y - 10, 32, 32), peelIcon);	
		}
	}

	IEnumerator HandleMouseDrag () {
		Ray pickRay = MainCamera.current.ScreenPointToRay(Input.mousePosition);
		RaycastHit pickHit;
		bool pickOnObj = Physics.Raycast(pickRay, out pickHit, MainCamera.current.farClipPlane);
		bool peelOnlyOne = false;
		// With nothing selected, a drag on a part peels only that part.
		if (pickOnObj && selectionManager.selectedObjects.Count == 0) {
			peelOnlyOne = true;
		}
		if ( selectionManager.selectedObjects.Count == 0 && !pickOnObj ) { yield break; }      // nothing selected and didn't pick on object, get out of here
        // With nothing selected this is reached only when pickOnObj is true, so pickHit.collider
        // is set.
        if (selectionManager.selectedObjects.Count == 0 && pickHit.collider.tag == "Mark") { yield break; }	// nothing selected and picked on a mark

		// State is stored before it is known whether the press becomes a drag; a press without
		// movement drops it again below.
		transform.root.BroadcastMessage("StoreStateForUndo");
		Vector2 initialMousePos = Input.mousePosition;
		_isPeeling = false;
		while ( Input.GetMouseButton(0) ){
		
			// Any movement at all turns the press into a peel.
			if ( Vector2.Distance(initialMousePos, Input.mousePosition) > 0 && !_isPeeling  ){
				_isPeeling = true;
				if (!rollLocked){	// can't add new objects to lock queue; it's locked
					if (peelOnlyOne) {
						peelScript.objectsToPeel.Add(pickHit.transform);
						selectionManager.DoneWithSelection();
					} else if ( selectionManager.selectedObjects.Count > 0 ){
						foreach(Transform t in selectionManager.selectedObjects){
							peelScript.objectsToPeel.Add(t);
						}
					} else { 
						peelScript.objectsToPeel.Add(pickHit.transform); 
					}
				}
				// The start point is taken here, after the first movement, so that first movement
				// itself is not applied.
				peelScript.SetupPeel();
				selectionManager.IgnoreRectSelect();
			}
			
			if (_isPeeling){
				// do the peel with the mouse position as an argument
				peelScript.Peel(Input.mousePosition);
				// Dragging keeps the scroll lock from timing out, so HandleZPeel doesn't finish
				// the peel and clear the list mid-drag.
				if (rollLocked) { rollCountdownTimer = rollTimeWindow; }	// if the roll is locked, z-peels are still ok
			}
			
			yield return null;
		}
		
		if ( _isPeeling ){ // always finish the peel on MouseUp, dah!
			_isPeeling = false;
			peelScript.FinishPeel();
			// Unlocking also ends a running scroll peel on its next frame.
			rollLocked = false;
		} else {
			transform.root.BroadcastMessage("IngnoreLastState"); // apparently there wasn't a real drag, ignore state
			yield break; 
		}
		
		// Reached only after a real drag.
		selectionManager.DoneWithSelection();
	}


	/// <summary>
	/// Scroll moves the selection, or the part under the mouse, along the view; each scroll tick
	/// extends the lock by 0.5 s.
	/// </summary>
	IEnumerator HandleZPeel() {
		Ray pickRay = MainCamera.current.ScreenPointToRay(Input.mousePosition);
		RaycastHit pickHit;
		bool pickOnObj = Physics.Raycast(pickRay, out pickHit, MainCamera.current.farClipPlane);
		
		if ( selectionManager.selectedObjects.Count == 0 && !pickOnObj ) { yield break; }      // nothing selected and didn't pick on object, get out of here

		transform.root.BroadcastMessage("StoreStateForUndo");
		// Unlike the drag, this method never releases the selection.
		if ( selectionManager.selectedObjects.Count > 0 ){
			foreach(Transform t in selectionManager.selectedObjects){
				peelScript.objectsToPeel.Add(t);
			}
		} else { 
			peelScript.objectsToPeel.Add(pickHit.transform); 
		}
		peelScript.SetupPeel();
		
		_isZPeeling = true;
		// While locked, a drag that starts now moves these same parts and adds none.
		rollLocked = true;
		rollCountdownTimer = rollTimeWindow;
		
		while (rollCountdownTimer > 0){
			if (Input.GetAxis("Mouse ScrollWheel") != 0){
				// Scroll delta times sensitivity; positive brings the parts toward the camera.
				peelScript.zPeel ( hfc.rollSensitivity * Input.GetAxis("Mouse ScrollWheel") );
				rollCountdownTimer = rollTimeWindow;
			}
			rollCountdownTimer -= Time.deltaTime;
			if (!rollLocked){
				rollCountdownTimer = -1.0f;	// pressed shift to move peel
			}
			yield return null;
		}
		
		// Runs once the scroll has been idle for 0.5 s or a drag has ended.
		peelScript.FinishPeel();
		_isZPeeling = false;
		rollLocked = false;
	}
}
