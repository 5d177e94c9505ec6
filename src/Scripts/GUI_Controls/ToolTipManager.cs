using UnityEngine;
using System.Collections.Generic;

public class ToolTipManager : MonoBehaviour {
	
	public GUISkin standardSkin;
	/// <summary>
	/// Filled in Start. Dictionary.Add throws on a duplicate name, so each key may appear only
	/// once. Lookups made before Start runs find nothing.
	/// </summary>
	private Dictionary<string, int> toolTerms = new Dictionary<string, int>();
	
	public void ShowToolTip(string toolName, Vector2 position, bool underneath) {
		
		// The caller's skin is restored on every return path below, so the tooltip never leaks its
		// skin.
		GUISkin oldSkin = GUI.skin;
		GUI.skin = standardSkin;
		
		// find the relevant tool name from the tool term list
		int id = 0;
		bool idFound = toolTerms.TryGetValue(toolName, out id);
		// An unknown tool name logs a message and draws nothing.
		if(!idFound) {
			Debug.Log("Cannot find tool term " + toolName);
			GUI.skin = oldSkin;
			return;
		}
		
		// get the correct tool term for the given language
		CSTerm tip = CSTermManager.GetTermByFrame(id);
		
		if(tip == null) {
			Debug.Log("No term returned for " + id);
			GUI.skin = oldSkin;
			return;
		}
		string tipLabel = tip.GetCurrentTerm();
		
		// The size is measured with the "tooltip" style for both placements.
		Vector2 size = standardSkin.GetStyle("tooltip").CalcSize(new GUIContent(tipLabel));
		
		// if the tooltip was opened from the controls, display it underneath
		if(underneath) {
			GUI.Label(new Rect(position.x, position.y, size.x, size.y), tipLabel, "tooltip");
		} else { // otherwise on top of it, right of the cursor (default)
			GUI.Label(new Rect(position.x, position.y, size.x, size.y), tipLabel, "tooltip_ontop");
		}
		
		GUI.skin = oldSkin;
	}
	
	
	// Use this for initialization
	void Start () {
		
		// Tools
		toolTerms.Add("peel", 4000);
		toolTerms.Add("stick", 4001);
		toolTerms.Add("explode", 4002);
		toolTerms.Add("implode", 4003);
		
		// Appearance
		toolTerms.Add("hide", 4004);
		toolTerms.Add("show", 4005);
		toolTerms.Add("transparent", 4006);
		toolTerms.Add("opaque", 4007);
		
		// Manipulation
		toolTerms.Add("orbit", 4008);
		toolTerms.Add("pan", 4009);
		toolTerms.Add("zoom", 4010);
		toolTerms.Add("home", 4011);
		
		// mark
		toolTerms.Add("label", 4012);
		toolTerms.Add("mark", 4013);
		toolTerms.Add("annotation", 4014);
		
		// slides
		toolTerms.Add("addSlide", 4015);
		toolTerms.Add("clearSlides", 4016);
		toolTerms.Add("playSlides", 4017);
		
		// lower menu
		toolTerms.Add("deleteSession", 4018);
		toolTerms.Add("saveLocally", 4019);
		toolTerms.Add("saveWeb", 4020);
		toolTerms.Add("webLink", 4021);

		// lower menu - video
		toolTerms.Add("startRecord", 4058);
		toolTerms.Add("stopRecord", 4059);
		toolTerms.Add("turnMicOff", 4060);
		toolTerms.Add("turnMicOn", 4061);
		toolTerms.Add("videoFolder", 4062);
	}
}
