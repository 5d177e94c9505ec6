/*
 * Implements the home tool. Toggling the "home" button on frames all visible objects and
 * immediately forces the button back off, so it acts as a one-shot action. Alt-clicking opens
 * ListByName_GUI in button-only mode with a single token entry. A polling coroutine sees that
 * token in clickedOn, stores undo state and starts two coroutines that run side by side. One
 * tweens the camera to the poses in CSDataManager.currentData, and the other unhides everything,
 * clears marks, and restores moved objects and their opacity.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Home_click : MonoBehaviour {

	public AnimationCurve homeCurve;
	
	private SetCameraFocus_cs focusScript;
	private DoStick_cs stickScript;
	private ListByName_GUI nameGUI;
	private UnhideActions unhide;
	private MarkManager markManager;
	private ToolManager_v2 toolManagerV2;

	void Awake()
	{
		stickScript = FindObjectOfType(typeof(DoStick_cs)) as DoStick_cs;
		focusScript = FindObjectOfType(typeof(SetCameraFocus_cs)) as SetCameraFocus_cs;
        nameGUI = GetComponent(typeof(ListByName_GUI)) as ListByName_GUI;
		unhide = FindObjectOfType(typeof(UnhideActions)) as UnhideActions;
		markManager = FindObjectOfType(typeof(MarkManager)) as MarkManager;
		toolManagerV2 = GetComponent<ToolManager_v2>();
		if (toolManagerV2)
		{
			toolManagerV2.ButtonToggledOn += HandleToolManagerV2ButtonToggledOn;
			toolManagerV2.ButtonAltClicked += HandleToolManagerV2ButtonAltClicked;
		}
	}
	
	void HandleToolManagerV2ButtonToggledOn(StandardToolButton button)
	{
		if(button.toolName == "home")
		{
			focusScript.FocusOnAllVisibleObjects();
			toolManagerV2.ForceButtonOff(button);
		}
	}
	
	void HandleToolManagerV2ButtonAltClicked(StandardToolButton button)
	{
		if(button.toolName == "home")
		{
			ShowAltHome(button.GetAbsPos());
		}		
	}
	
	public void ShowAltHome(Vector2 pos)
	{
		nameGUI.baseNameList.Clear();
		// This entry is the token the button writes into clickedOn, and ListenForButtonClick
		// matches it literally.
		nameGUI.baseNameList.Add("reset scene clicked");
        nameGUI.title = CSTermManager.GetLabelFromFrameAndLanguage(4674, CSTermManager.currentLanguage, "Home");
        nameGUI.buttonText = CSTermManager.GetLabelFromFrameAndLanguage(4675, CSTermManager.currentLanguage, "Reset Scene");
		pos.x += 145;
		pos.y -= 4;
		nameGUI.ShowButton(pos, "home");
		StartCoroutine(ListenForButtonClick());
	}
	
	IEnumerator ListenForButtonClick()
	{
		while(nameGUI.showList == true)
		{
			yield return null;
			if(nameGUI.clickedOn.Count > 0 && nameGUI.clickedOn.Contains("reset scene clicked"))
			{
				transform.root.BroadcastMessage("StoreStateForUndo");
				StartCoroutine(SmoothlyResetCamera());
				StartCoroutine(ResetAllObjects());
				nameGUI.clickedOn.Clear();
			}
		}
	}
	
	IEnumerator ResetAllObjects()
	{
		unhide.UnhideAll();
		markManager.ClearAllMarks();
		
		OriginalPosition[] originalPositions = FindObjectsOfType(typeof(OriginalPosition)) as OriginalPosition[];
		foreach(OriginalPosition op in originalPositions)
		{
			// Objects without a renderer are skipped. A visible object more than 0.1 units from
			// homePosition is queued in stickUs, so the single Stick() call after the loop returns
			// them all together.
			if(op.renderer == null){continue;}
			
			if(Vector3.Distance(op.homePosition, op.transform.position) > 0.1 && op.transform.renderer.enabled)
			{
				stickScript.stickUs.Add(op.transform);
			}
			
			Appearance myAppearance = op.GetComponent(typeof(Appearance)) as Appearance;
			if(myAppearance!=null)
			{
				myAppearance.opacity = 1.0f;
			}
		}
		
		stickScript.Stick();
		
		yield return null;
	}
	
	public IEnumerator SmoothlyResetCamera()
	{
		float duration = 1f;
		float timePassed = 0f;
		float percent = 0f;
		float evaluatedPercent = 0f;
		
		Transform cam = MainCamera.main.transform;
		// The camera moves in local space under its parent, and that parent, the focus pivot,
		// moves in world space; both are tweened separately.
		Transform focus = MainCamera.main.transform.parent.transform;

		Vector3 startCamPos = cam.localPosition;
		Vector3 startFocusPos = focus.position;
		Quaternion startCamQuat = cam.localRotation;
		Quaternion startFocusQuat = focus.rotation;		
		
		// Each frame, percent is the elapsed time over 1 s, shaped by homeCurve; after 0.5 s, for
		// example, the blend weight is homeCurve.Evaluate(0.5). Targets are re-read from
		// currentData every frame, and the loop ends on the first frame where percent passes 1.
		while(percent <= 1.0f)
		{
			timePassed += Time.deltaTime;
			percent = timePassed/duration;
			evaluatedPercent = homeCurve.Evaluate(percent);
			
			cam.localPosition = Vector3.Lerp(startCamPos, CSDataManager.currentData.GetCameraPositon(), evaluatedPercent);
			focus.position = Vector3.Lerp(startFocusPos, CSDataManager.currentData.GetFocusPositon(), evaluatedPercent);
			cam.localRotation = Quaternion.Slerp(startCamQuat, CSDataManager.currentData.GetCameraRotation(), evaluatedPercent);		
			focus.rotation = Quaternion.Slerp(startFocusQuat, CSDataManager.currentData.GetFocusRotation(), evaluatedPercent);			
			
			yield return null;
		}
	}
}
