/*
 * Shows the progress of five loading steps inside a given GUI area. Awake subscribes to the
 * LoadContent update and error events. Each event finds its step by name in processNames and
 * writes into the parallel progress, action and error arrays, which Draw reads on every GUI pass.
 * ResetProcesses clears old progress and errors before a new load. Draw hides the session manager
 * when the last step is done, and offers a Close button after any error.
 */
using UnityEngine;
using System;

public class DrawLoadContentSubmenu : MonoBehaviour
{
	/// <summary>
	/// The order of these names sets each step's row and its index in the three arrays. The fifth
	/// entry is the step whose progress ends the load in Draw.
	/// </summary>
	string[] processNames = { "loadSession", "loadData", "getModel", "loadModel", "applySession" };
	string[] processTitles = { "Session", "Data", "Model download", "Model", "Applying session" };
	float[] progress = new float[5];
	string[] actions = new string[5];
	string[] errors = new string[5];
	bool errorThrown;

	GUIUtilities guiUtilities;
	DrawSessionManager sessionManagerGUI;

	void Awake()
	{
		guiUtilities = GetComponent<GUIUtilities>();
		sessionManagerGUI = GetComponent<DrawSessionManager>();
		LoadContent loadContent = FindObjectOfType(typeof(LoadContent)) as LoadContent;
		loadContent.ProcessUpdate += OnProcessUpdate;
		loadContent.ProcessError += OnProcessError;
		ResetProcesses();
	}

	public void ResetProcesses()
	{
		for(int i = 0; i < processNames.Length; i++)
		{
			progress[i] = 0;
			actions[i] = "Waiting...";
			errors[i] = string.Empty;
		}
		errorThrown = false;
	}

	void OnProcessUpdate(string processName, float processProgress, string currentAction)
	{
		int i = Array.IndexOf(processNames, processName);
		progress[i] = processProgress;
		actions[i] = currentAction;
	}

	void OnProcessError(string processName, string errorMessage)
	{
		errors[Array.IndexOf(processNames, processName)] = errorMessage;
		errorThrown = true;
	}

	public void Draw(Rect area)
	{
		GUI.BeginGroup(area);
		GUI.Label(new Rect(0, 0, area.width, 24), "Loading", "title");
		for(int i = 0; i < processNames.Length; i++)
		{
			// Each step takes a 72-pixel row below the title. For example, the third step (i = 2)
			// starts at y = 35 + 144 = 179.
			float y = 35 + i * 72;
			GUI.Label(new Rect(0, y, area.width, 20), processTitles[i], "header2");
			guiUtilities.DrawProgressBar(progress[i], new Vector2(0, y + 22));
			GUI.Label(new Rect(0, y + 46, area.width, 24), errors[i].Length > 0 ? "Error: " + errors[i] : actions[i]);
		}
		// Close appears only after an error. Separately, reaching progress 1 or more on the fifth
		// step (applySession) hides the manager without a click.
		if(errorThrown && GUI.Button(new Rect(area.width - 90, 400, 80, 25), "Close")) sessionManagerGUI.HideSessionManager();
		GUI.EndGroup();
		if(progress[4] >= 1) sessionManagerGUI.HideSessionManager();
	}
}
