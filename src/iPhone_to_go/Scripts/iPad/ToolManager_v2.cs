using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// Loads the tool buttons from the toolData XML and raises events when they toggle. Buttons that
/// share a toolGroup of 0 or more turn each other off.
/// </summary>
public class ToolManager_v2 : MonoBehaviour
{
	public TextAsset toolData;
	
	public List<StandardToolButton> buttonList = new List<StandardToolButton>();
	/// <summary>
	/// Keyed by toolName; a duplicate name in the XML makes Add throw while the data is read.
	/// </summary>
	public Dictionary<string, StandardToolButton> buttons = new Dictionary<string, StandardToolButton>();

	public delegate void ButtonAltClickedEvent(StandardToolButton button);
	public delegate void ButtonToggledOnEvent(StandardToolButton button);
	public delegate void ButtonToggledOffEvent(StandardToolButton button);
	
	public event ButtonToggledOffEvent ButtonToggledOff;
	public event ButtonToggledOnEvent ButtonToggledOn;
	public event ButtonAltClickedEvent ButtonAltClicked;
	
	private float longClickDuration = 0.5f;
	private StandardToolButton lastButtonForQuickToggle;
	
	public bool IsButtonActive(string buttonName)
	{
		foreach (StandardToolButton button in buttonList)
		{
			if (button.toolName == buttonName)
			{
				// The first button in list order with that name decides.
				return button.isActive;
			}
		}
		return false;
	}
	
	public StandardToolButton GetButtonByName(string buttonName)
	{
		StandardToolButton button = null;
		// Gives null when no button has that name.
		buttons.TryGetValue(buttonName, out button);
		return button;
	}
	
	/// <summary>
	/// Raises the event only when the state really changes; group siblings and the quick-toggle
	/// button are left alone.
	/// </summary>
	public void ForceButtonOff(StandardToolButton button)
	{
		if (button.isActive)
		{
			button.isActive = false;
			ButtonToggledOff(button);
		}
	}
	
	/// <summary>
	/// Unlike ToggleButton, other active buttons in the same group are not turned off.
	/// </summary>
	public void ForceButtonOn(StandardToolButton button)
	{
		if (button.isActive == false)
		{
			button.isActive = true;
			ButtonToggledOn(button);
		}
	}
	
	/// <summary>
	/// Looks for a button with name of toolName, if we find that button, make sure it's enabled and not 
	/// hidden and then toggle it.  Can protect it before you call, but we'll be careful here too.
	/// </summary>
	/// <param name='toolName'>
	/// the name of the button
	/// </param>
	public void TriggerToolByKey(string toolName)
	{
		StandardToolButton button;
		buttons.TryGetValue(toolName, out button);
		if (button != null && button.isEnabled && !button.isHidden)
		{
			ToggleButton(button);
		}
	}

	/// <summary>
	/// HandleQuickToggle toggles the last button of tool group 1 that was turned on.
	/// </summary>
	public void HandleQuickToggle ()
	{
		// Set only when a group-1 button turns on, so this turns it off, or back on if it is
		// already off.
		if (lastButtonForQuickToggle != null && lastButtonForQuickToggle.isEnabled && !lastButtonForQuickToggle.isHidden)
		{
			ToggleButton(lastButtonForQuickToggle);
		}
	}
	
	/// <summary>
	/// Using the EnableDissectToolButtons, we can kill off all buttons where the tool catagory is dissect.
	/// This prevents users touching the buttons and getting a disabled tool.
	/// </summary>
	/// <param name='enabled'>
	/// Are they enableds?
	/// </param>
	public void EnableDissectButtons(bool enabled)
	{
		foreach (StandardToolButton button in buttonList)
		{
			if (button.toolCatagory == StandardToolButton.ToolCatagory.dissect)
			{
				// Disabling also turns an active button off, so no disabled tool stays active;
				// enabling never turns one on.
				button.isEnabled = enabled;
				if (enabled == false && button.isActive)
				{
					ForceButtonOff(button);
				}
			}
		}
	}
	
	public void EnableLabelButtons(bool enabled)
	{
		foreach (StandardToolButton button in buttonList)
		{
			if (button.toolCatagory == StandardToolButton.ToolCatagory.label)
			{
				button.isEnabled = enabled;
				if (enabled == false && button.isActive)
				{
					ForceButtonOff(button);
				}
			}
		}
	}
	
	public void EnableSpecificTool(string toolName, bool enabled)
	{
		StandardToolButton button = null;
		if (buttons.TryGetValue(toolName, out button))
		{
			// Unlike the category methods, this leaves an active button on.
			button.isEnabled = enabled;
		}
	}
	
	/// <summary>
	/// Hides all tools of a specific catagory.
	/// </summary>
	/// <param name='hidden'>
	/// whether they're hidden or not
	/// </param>
	public void DissectButtonsHidden(bool hidden)
	{
		foreach (StandardToolButton button in buttonList)
		{
			if (button.toolCatagory == StandardToolButton.ToolCatagory.dissect)
			{
				button.isHidden = hidden;
				if (hidden && button.isActive)
				{
					ForceButtonOff(button);
				}
			}
		}		
	}
	
	public void LabelButtonsHidden(bool hidden)
	{
		foreach (StandardToolButton button in buttonList)
		{
			if (button.toolCatagory == StandardToolButton.ToolCatagory.label)
			{
				button.isHidden = hidden;
				if (hidden && button.isActive)
				{
					ForceButtonOff(button);
				}
			}
		}		
	}
	
	public void SpecificToolHidden(string toolName, bool hidden)
	{
		StandardToolButton button = null;
		if (buttons.TryGetValue(toolName, out button))
		{
			// Unlike the category methods, hiding this one leaves it active.
			button.isHidden = hidden;
		}
	}

	
	// Use this for initialization
	void Awake () {
		
		// Unity runs every Awake before any Start, so scripts that read buttons in Start find them
		// loaded.
		ReadButtonData();
	}

	private void ReadButtonData()
	{
		XmlSerializer serializer = new XmlSerializer(typeof(List<StandardToolButton>));
		XmlReaderSettings settings = new XmlReaderSettings();
		using (StringReader textReader = new StringReader(toolData.text))
		{
			using (XmlReader xmlReader = XmlReader.Create(textReader, settings))
			{
				// XmlSerializer expects an ArrayOfStandardToolButton root element; this replaces
				// the whole list.
				buttonList =  ((List<StandardToolButton>)serializer.Deserialize(xmlReader));
			}
		}
		foreach (StandardToolButton button in buttonList)
		{
			buttons.Add(button.toolName, button); 
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) )
		{
			// Each press of the left or right button starts its own coroutine.
			StartCoroutine ( ListenToClick() );
		}
	}
	
	private IEnumerator ListenToClick()
	{
		StandardToolButton overButton = null;
		// The first button in list order that is under the mouse wins.
		foreach (StandardToolButton button in buttonList) {  
			if ( button.MouseOverButton() )
			{
				overButton = button;
				break; // exit from the loop
			}
		}
		
		if (overButton == null) // none of the buttons were under the mouse
		{
			yield break; // stop the coroutine
		}

		// At this point we have a button that the mouse is over at the time of a click:
		
		if (Input.GetMouseButton(1) || Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
		{
			if (ButtonAltClicked != null)
			{
				ButtonAltClicked(overButton);
			}
			yield break;
		}
		
		float deltaTime = 0;
		Vector2 initialClick = Input.mousePosition;
		while (Input.GetMouseButton (0))
		{
			yield return null;
			// Moving more than 5 pixels while held cancels the click entirely.
			if (Vector2.Distance (initialClick, Input.mousePosition) > 5 )
			{
				yield break; // too much movement to be a UI click.
			}
			deltaTime += Time.deltaTime; 
			// Holding past 0.5 s opens the menu; releasing earlier falls through to a toggle.
			if ( deltaTime > longClickDuration )
			// It's a long click
			{
				// Send in the event saying that the button wants its tool menu to appear
				if (ButtonAltClicked != null)
				{
					ButtonAltClicked(overButton);
				}
				yield break;
			}
		}
		// it was a short click
		ToggleButton(overButton);
	}
	
	private void ToggleButton(StandardToolButton button)
	{
		if (button.isActive)
		{
			button.isActive = false;
			if (ButtonToggledOff != null)
			{
				ButtonToggledOff(button);
			}
		}
		else
		{
			// if this button is part of the group, make sure to turn off any other tools in the group
			if (button.toolGroup >= 0)
			{
				// Others in the group go off first, so listeners see Off before On.
				foreach (StandardToolButton otherButton in buttonList)
				{
					if (otherButton == button)
					{
						continue;
					}
					if (otherButton.isActive == true && otherButton.toolGroup == button.toolGroup)
					{
						otherButton.isActive = false;
						if (ButtonToggledOff != null)
						{
							ButtonToggledOff(otherButton);
						}
					}
				}
			}
			
			button.isActive = true;
			if (ButtonToggledOn != null)
			{
				ButtonToggledOn(button);
			}
			// Only group 1 feeds HandleQuickToggle.
			if (button.toolGroup == 1)
				lastButtonForQuickToggle = button;
		}
	}
	
	
}
