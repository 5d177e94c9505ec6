/*
 * Implements the implode tool, which sends displaced objects back home through DoStick_cs by
 * queuing them in stickUs and calling Stick(). While the "implode" button is toggled on, the
 * component is enabled and its Apply methods act on the current selection. A single pick first
 * widens the selection to every object sharing the clicked object's tags, or to all untagged
 * objects. Alt-click opens the shared ListByName_GUI popup, latched as "stick", listing the labels
 * of active moved objects, and a coroutine polls clickedOn to implode the picked names. Undo state
 * is broadcast before each change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Implode_MouseInput : MonoBehaviour {

	public Texture2D myIcon;
	
	private DoStick_cs stickScript;
	private ListByName_GUI nameGUI;
	
	private ManageSelection selectionManager;
	private ToolManager_v2 toolManagerV2;
	
	private Dictionary<Transform, string> listedItems = new Dictionary<Transform, string>();
	
	void Awake()
	{
		nameGUI = GetComponent(typeof(ListByName_GUI)) as ListByName_GUI;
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
		
	void HandleToolManagerV2ButtonToggledOn(StandardToolButton button)
	{
		if(button.toolName == "implode")
		{
			enabled = true;
		}
	}
	
	void HandleToolManagerV2ButtonToggledOff(StandardToolButton button)
	{
		if(button.toolName == "implode")
		{
			enabled = false;
		}		
	}
	
	void HandleToolManagerV2ButtonAltClicked(StandardToolButton button)
	{
		if(button.toolName == "implode")
		{
			ShowStickList(button.GetAbsPos());
		}		
	}
	
	public void ApplySelectByTag()
	{
		if(enabled == false){return;}
		
		StickSelectedObjects();
	}
	
	public void ApplyRectangleSelect()
	{
		if(enabled == false){return;}
		
		StickSelectedObjects();
	}
	
	public void ApplySinglePick() // selects all objects sharing the first selected object's tag
	{
		if(enabled == false){return;}
		
		// The first non-null selection entry counts as the clicked object; an empty or all-null
		// selection ends the call.
		Transform clickedObject = null;
		foreach(Transform t in selectionManager.selectedObjects)
		{
			if(t != null)
			{
				clickedObject = t;
				break;
			}
		}
		if(clickedObject == null){return;}
		
		if(clickedObject.GetComponent(typeof(Tags)) == null)
		{
			selectionManager.SelectUntaggedObjects();
		}
		else
		{
			selectionManager.SelectCommonTags(clickedObject);
		}
		
		StickSelectedObjects();
	}
	
	void StickSelectedObjects()
	{
		if(selectionManager.selectedObjects.Count==0){return;}
		
		transform.root.BroadcastMessage("StoreStateForUndo");
		
		// The Contains check keeps stickUs free of duplicates when an object is already queued.
		foreach(Transform t in selectionManager.selectedObjects)
		{
			if(stickScript.stickUs.Contains(t) == false)
			{
				stickScript.stickUs.Add(t);
			}
		}
		stickScript.Stick();
		selectionManager.DoneWithSelection();
	}
	
	
	public void ShowStickList(Vector2 pos)
	{
		OriginalPosition[] orPositions = FindObjectsOfType(typeof(OriginalPosition)) as OriginalPosition[];
		listedItems.Clear();
		nameGUI.baseNameList.Clear();
		foreach(OriginalPosition o in orPositions)
		{
			if(o.gameObject.active == false){continue;}
			
			// Only objects more than 0.1 units from home that also have an ObjectLabel are listed.
			// Several objects can share a label, so baseNameList keeps unique names while
			// listedItems keeps every object.
			if(Vector3.Distance(o.homePosition, o.transform.position)>0.1)
			{
				ObjectLabel ol = o.GetComponent(typeof(ObjectLabel)) as ObjectLabel;
				if(ol == null){continue;}
				if(nameGUI.baseNameList.Contains(ol.primaryLabel) == false)
					nameGUI.baseNameList.Add(ol.primaryLabel);
				listedItems.Add(o.transform, ol.primaryLabel);
			}
		}
        nameGUI.emptyGroupFeedback = CSTermManager.GetLabelFromFrameAndLanguage(4687, CSTermManager.currentLanguage, "Nothing is moved");
        nameGUI.title = CSTermManager.GetLabelFromFrameAndLanguage(4679, CSTermManager.currentLanguage, "Implode Objects");
        nameGUI.buttonText = CSTermManager.GetLabelFromFrameAndLanguage(4680, CSTermManager.currentLanguage, "Implode All Objects");
		pos.x += 145;
		pos.y -= 4;
		nameGUI.ShowNameList(pos, "stick");
        StartCoroutine(ListenForNameGUIChanges());
	}
	
	IEnumerator ListenForNameGUIChanges()
	{
		while(nameGUI.showList == true && nameGUI.latchedTo == "stick")
		{
			yield return null;
			
			if(nameGUI.clickedOn.Count>0)
			{
				transform.root.BroadcastMessage("StoreStateForUndo");
				foreach(KeyValuePair<Transform, string> pair in listedItems) 
				{ 
					if(nameGUI.clickedOn.Contains(pair.Value))
					{
						stickScript.stickUs.Add(pair.Key);
					}
				}
				// Everything queued, including entries that were already in stickUs, is dropped
				// from listedItems so that a later pick of the same name skips them; Remove on an
				// absent key does nothing.
				foreach(Transform t in stickScript.stickUs)
				{
					listedItems.Remove(t);
				}
				stickScript.Stick();
				nameGUI.clickedOn.Clear();
			}
		}
	}
	
	void OnGUI()
	{
		if(MouseOverGUI.mouseOverGUI==false)
		{
			GUI.DrawTexture(new Rect(Input.mousePosition.x+5, Screen.height-Input.mousePosition.y-10, 32, 32), myIcon);
		}
	}
}
