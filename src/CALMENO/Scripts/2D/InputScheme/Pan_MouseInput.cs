using UnityEngine;

/* The coding for this mode originally got a bit messy when integrating it with
 * the new double-click for framing view feature.
 */


public class Pan_MouseInput : MonoBehaviour {
	
	public Texture2D myIcon;
	
	private Vector2 previousMouse;
	private Vector2 initialClickPos;
	private bool doPan;
	private CameraPan_cs panScript;
	private SetCameraFocus_cs focusScript;
	private HandsFreeCamera_cs hfc;
	private ToolManager_v2 toolManagerV2;	
	
	/// <summary>
	/// Below zero means no double-click window is open.
	/// </summary>
	private float countdownTimer = -1.0f;
	private float dblClickTimeWindow = 0.5f;
	
	
	void Awake () {
		panScript = FindObjectOfType(typeof(CameraPan_cs)) as CameraPan_cs;
		focusScript = FindObjectOfType(typeof(SetCameraFocus_cs)) as SetCameraFocus_cs;
		hfc = FindObjectOfType(typeof(HandsFreeCamera_cs)) as HandsFreeCamera_cs;	
		toolManagerV2 = GetComponent<ToolManager_v2>();
		if (toolManagerV2){
			toolManagerV2.ButtonToggledOff += HandleToolManagerV2ButtonToggledOff;
			toolManagerV2.ButtonToggledOn += HandleToolManagerV2ButtonToggledOn;
		}
	}
	
	void HandleToolManagerV2ButtonToggledOn (StandardToolButton button)
	{
		if (button.toolName == "pan"){ enabled = true; }
	}

	void HandleToolManagerV2ButtonToggledOff (StandardToolButton button)
	{
		if (button.toolName == "pan"){ enabled = false; }
	}
	
	void Update () {
		hfc.overrideHandFreeCamrea = true;
		
		if (countdownTimer > 0){ // check for a mouse shake to see if we are starting a pan
			countdownTimer -= Time.deltaTime;
			// A second press counts as a double click only within 2 pixels of the first and within
			// 0.5 s.
			if (Vector2.Distance(Input.mousePosition, initialClickPos) > 2){
				countdownTimer = -1;
			}
		}
		
		if (Input.GetMouseButtonUp(0)) { // this should be one drag
			if(doPan){
				doPan = false;
			}
		} else if (Input.GetMouseButtonDown(0) && !MouseOverGUI.mouseOverGUI) {		// start the drag
			
			Ray pickRay = MainCamera.current.ScreenPointToRay(Input.mousePosition);
			RaycastHit pickHit;

			// A double click reframes the view and doesn't start a pan.
			if ( countdownTimer > 0 ){ // user is double clicking to set a new view
				if ( Physics.Raycast( pickRay, out pickHit, MainCamera.current.farClipPlane )){
					focusScript.FocusOnObject(pickHit.transform);
				} else {
					focusScript.FocusOnAllVisibleObjects();
				}				
			} else {

				if ( Physics.Raycast( pickRay, out pickHit, MainCamera.current.farClipPlane )){
					// The camera stays put while the focus moves, so the pan plane passes through
					// the picked point and that point follows the mouse.
					focusScript.SetFocusPosition(pickHit.point);
				}
				doPan = true;
				// Start of the first Pan delta; without it the first drag frame would jump from an
				// old position.
				previousMouse = Input.mousePosition;
				
				// check if on second click too wait for another or not
				countdownTimer = dblClickTimeWindow;
				initialClickPos = Input.mousePosition;
			}
			// normal view movement stuff
		} else if (Input.GetMouseButton(0) && doPan) {		// during drag
			panScript.Pan(Input.mousePosition, previousMouse);
			// Each frame pans by the movement since the previous frame.
			previousMouse = Input.mousePosition;
		}
	}
	
	void OnGUI () {
		if (!MouseOverGUI.mouseOverGUI) {
			GUI.DrawTexture(new Rect(Input.mousePosition.x + 5, Screen.height - Input.mousePosition.y - 10, 32, 32), myIcon);
		}
	}
	
}
