/*
 * Implements the hide tool. While the toolbar button named "hide" is toggled on, the component is
 * enabled and draws a cursor icon, and each Apply method fades out the current selection and
 * passes it to HiddenObjectManager. An alt-click on the button instead opens the shared
 * ListByName_GUI popup, latched as "hide", listing the distinct primaryLabel of every ObjectLabel
 * in the scene. A coroutine then polls the popup's clickedOn list each frame and hides every
 * object that carries a picked label. Both paths broadcast StoreStateForUndo to the root hierarchy
 * before changing anything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Hide_MouseInput : MonoBehaviour {

	public Texture2D myIcon;
	
	private ListByName_GUI nameGUI;
	
	private ManageSelection selectionManager;
	private ToolManager_v2 toolManagerV2;
	
	/// <summary>
	/// Maps each labelled object to its label so that one picked name can hide several objects;
	/// entries are removed once hidden, so a repeated name does not act on them again.
	/// </summary>
	private Dictionary<Transform, string> listedItems = new Dictionary<Transform, string>();
	
	List<string> tagList = new List<string>();
	
	void Awake()
	{
		nameGUI = GetComponent(typeof(ListByName_GUI)) as ListByName_GUI;
		selectionManager = FindObjectOfType(typeof(ManageSelection)) as ManageSelection;
		toolManagerV2 = GetComponent<ToolManager_v2>();
		if (toolManagerV2)
		{
			toolManagerV2.ButtonToggledOff += HandleToolManagerV2ButtonToggledOff;
			toolManagerV2.ButtonToggledOn += HandleToolManagerV2ButtonToggledOn;
			toolManagerV2.ButtonAltClicked += HandleToolManagerV2ButtonAltClicked;
		}
	}
	
	void HandleToolManagerV2ButtonToggledOn(StandardToolButton button)
	{
		if(button.toolName == "hide")
		{
			enabled = true;
		}
	}
	
	void HandleToolManagerV2ButtonToggledOff(StandardToolButton button)
	{
		if(button.toolName == "hide")
		{
			enabled = false;
		}		
	}
	
	void HandleToolManagerV2ButtonAltClicked(StandardToolButton button)
	{
		if(button.toolName == "hide")
		{
			ShowHideList(button.GetAbsPos());
		}		
	}
	
	public void ApplySelectByTag()
	{
		if(enabled == false){return;}
		
		HideSelectedObjects();
	}
	
	public void ApplyRectangleSelect()
	{
		if(enabled == false){return;}
		
		HideSelectedObjects();
	}
	
	public void ApplySinglePick()
	{
		if(enabled == false){return;}
		
		HideSelectedObjects();
	}
	
	/// <summary>
	/// The selection is copied first because the selection list is cleared below while
	/// HiddenObjectManager still needs the objects; each selected object is expected to carry an
	/// Appearance.
	/// </summary>
	void HideSelectedObjects()
	{
		if(selectionManager.selectedObjects.Count==0){return;}
		
		transform.root.BroadcastMessage("StoreStateForUndo");
		
		List<Transform> hiddenFromSelect = new List<Transform>();
		foreach(Transform t in selectionManager.selectedObjects)
		{
			hiddenFromSelect.Add(t);
			Appearance myAppearance = t.GetComponent(typeof(Appearance)) as Appearance;
			StartCoroutine(myAppearance.FadeToHidden());
		}
		selectionManager.selectedObjects.Clear();
		selectionManager.UpdateVisibility();
		selectionManager.DoneWithSelection();
		
		HiddenObjectManager.HideObjects(hiddenFromSelect);
	}
	
	public void ShowHideList(Vector2 pos)
	{
		ObjectLabel[] objLabels = FindObjectsOfType(typeof(ObjectLabel)) as ObjectLabel[];
		listedItems.Clear();
		nameGUI.baseNameList.Clear();
        tagList.Clear();
        foreach (ObjectLabel o in objLabels)
        {
            if (!nameGUI.baseNameList.Contains(o.primaryLabel))
                nameGUI.baseNameList.Add(o.primaryLabel);
            listedItems.Add(o.transform, o.primaryLabel);
        }
        nameGUI.emptyGroupFeedback = CSTermManager.GetLabelFromFrameAndLanguage(4683, CSTermManager.currentLanguage, "Nothing is visible");
        nameGUI.title = CSTermManager.GetLabelFromFrameAndLanguage(4681, CSTermManager.currentLanguage, "Hide Objects");
        nameGUI.buttonText = CSTermManager.GetLabelFromFrameAndLanguage(4682, CSTermManager.currentLanguage, "Hide All Objects");
		// Shifts the popup 145 pixels right and 4 up from the button's absolute position;
		// ShowNameList centres the window on that point, which puts it beside the button.
		pos.x += 145;
		pos.y -= 4;
		nameGUI.ShowNameList(pos, "hide");
        StartCoroutine(ListenForNameGUIChanges());
	}
	
	IEnumerator ListenForNameGUIChanges()
	{
		// Ends when the popup closes or another tool relatches it; clickedOn is read after the
		// yield, so a pick is handled the frame after the popup records it.
		while(nameGUI.showList == true && nameGUI.latchedTo == "hide")
		{
			yield return null;
			
			if(nameGUI.clickedOn.Count>0)
			{
				transform.root.BroadcastMessage("StoreStateForUndo");
				
				List<Transform> clickecObjects = new List<Transform>();
				foreach(KeyValuePair<Transform, string> pair in listedItems) 
				{ 					
					if(nameGUI.clickedOn.Contains(pair.Value))
					{
						clickecObjects.Add(pair.Key);
					}
				}
				if(clickecObjects.Count>0)
				{
					List<GameObject> objectsToHide = new List<GameObject>();
					foreach(Transform t in clickecObjects)
					{
						listedItems.Remove(t);
						Appearance myAppearance = t.GetComponent(typeof(Appearance)) as Appearance;
	    				StartCoroutine(myAppearance.FadeToHidden());
						objectsToHide.Add(t.gameObject);
					}
					HiddenObjectManager.HideObjects(objectsToHide);
				}
				
				nameGUI.clickedOn.Clear();
			}
		}
	}
	
	void OnGUI()
	{
		if(MouseOverGUI.mouseOverGUI==false)
		{
			// Flips the bottom-up mouse y into top-down GUI coordinates and draws a 32-pixel icon
			// just right of the cursor; Unity skips OnGUI on disabled components, so the icon
			// shows only while the tool is on.
			GUI.DrawTexture(new Rect(Input.mousePosition.x+5, Screen.height-Input.mousePosition.y-10, 32, 32), myIcon);
		}
	}
}
