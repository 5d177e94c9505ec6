/*
 * Draws a session manager popup with five panels (main menu, new session, open session, save
 * session and a load-progress view) and animates them. Update pops the window out while the
 * component is enabled and hidden, and shrinks it on a left click outside the window. ShrinkIn
 * disables the component, so later openings re-enable it first. Each panel has a GUIFadeVariables
 * record with its alpha, slide offset, active flag and wanted window size. TransitionBetweenGUI
 * slides the current panel out and another in, and OnGUI draws every active panel inside one
 * window scaled and faded by PopOut and ShrinkIn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DrawSessionManager : MonoBehaviour
{
	public GUISkin stdSkin;
	/// <summary>
	/// Sampled at normalized time 0..1 in both animation coroutines to shape scale, alpha, slide
	/// offset and window-size interpolation.
	/// </summary>
	public AnimationCurve scaleCurve;
	public Texture2D newSessionIcon, saveSessionIcon, openSessionIcon, addToSessionIcon, thumbBG, thumbUnderlay, thumbOverlay, lockImage;
	public Vector2 offset, size;

	enum GuiContent { mainMenu, saveSessoion, openSession, newSession }
		
	/// <summary>
	/// Scale starts at one tenth, so the first PopOut grows the window from 10% size; the pivot is
	/// set in InterpolateGUIVariables.
	/// </summary>
	Vector2 guiScaleVector = new Vector2(0.1f,0.1f), guiScalePos = Vector2.zero;
	/// <summary>
	/// Starts fully transparent, matching the initial hidden state.
	/// </summary>
	Color masterGUIColor = new Color(1,1,1,0);
	Rect switchRect = new Rect(105,96,316,24);
	/// <summary>
	/// Window box in GUI pixels; x is recomputed from the dock offset on every OnGUI, while width
	/// and height are animated by transitions and reset to 456x252 by ShrinkIn.
	/// </summary>
	Rect actualWindowRect = new Rect(232,47,456,354);
	/// <summary>
	/// Category names map to tint colors for the category label in DrawNewSession; lookups are
	/// exact-match, and unknown categories keep the current color.
	/// </summary>
	Dictionary<string, Color> catagoryColorDict= new Dictionary<string, Color>();
	enum GuiState { hidden, popping, shrinking, shown }
	/// <summary>
	/// Defaults to hidden, the first enum member, so the first Update while enabled starts PopOut.
	/// </summary>
	GuiState guiState;
	string searchString = string.Empty;
	Vector2 scrollVector;
	float spinnerVal;
	bool switchModel = false;

	/// <summary>
	/// currentActiveFadeVariables points at the panel the last transition finished on, and it is
	/// the panel the next transition fades out.
	/// </summary>
	GUIFadeVariables sessionManagerGUIVars, saveSessionGUIVars, openSessionGUIVars, newSessionGUIVars, loadSessionGUIVars, currentActiveFadeVariables;
	/// <summary>
	/// Rewritten by DrawLoadSession on each OnGUI; while true, the lock overlay is skipped and
	/// outside clicks do not shrink the window.
	/// </summary>
	bool showingLoadSession = false;

	NewSessionData newSessionData;
	DrawLeftDock leftDock;
	ModelTOC modelTOC;
	DrawLoadContentSubmenu loadContentGUI;
	SaveSessionGUI saveSessionGUI;
	OpenSessionGUI openSessionGUI;
	SessionManager sessionManager;
	DrawInfoWindow drawInfoWindow;
	GlobalVariables globals;
	DrawLoginWindow loginWindow;
	DrawCreateLink createLinkGUI;
	public bool saveSessionIsEnabled { get; set; }
	
	/// <summary>
	/// Acts only from the fully shown state, so calls made while popping or shrinking are ignored.
	/// </summary>
	public void HideSessionManager()
	{
		if(guiState == GuiState.shown) StartCoroutine(ShrinkIn());
	}
	
	/// <summary>
	/// Re-enables the component, which ShrinkIn turns off, so Update and OnGUI run again; if the
	/// window is hidden, Update then also starts PopOut.
	/// </summary>
	public void ShowLoadSessionGUI()
	{
		enabled = true;
		loadContentGUI.ResetProcesses();
		StartCoroutine(TransitionBetweenGUI(loadSessionGUIVars));
	}
	
	public void ShowSessionManager()
	{
		if(guiState == GuiState.hidden) StartCoroutine(PopOut());
	}

	/// <summary>
	/// Five references come from this GameObject and four from the scene; leftDock is dereferenced
	/// here and on every OnGUI and animation, so it must exist.
	/// </summary>
	void Awake()
	{
		leftDock = GetComponent<DrawLeftDock>();
		loadContentGUI = GetComponent<DrawLoadContentSubmenu>();
		saveSessionGUI = GetComponent<SaveSessionGUI>();
		openSessionGUI = GetComponent<OpenSessionGUI>();
		sessionManager = FindObjectOfType(typeof(SessionManager)) as SessionManager;
		drawInfoWindow = FindObjectOfType(typeof(DrawInfoWindow)) as DrawInfoWindow;
		globals = FindObjectOfType(typeof(GlobalVariables)) as GlobalVariables;
		loginWindow = FindObjectOfType(typeof(DrawLoginWindow)) as DrawLoginWindow;
		createLinkGUI = GetComponent<DrawCreateLink>();
		
		// Only the main menu starts active and opaque. The outPos sign sets the slide side: main
		// menu and load panel sit at -100, and the other three at +100. The Vector2 is the window
		// size the panel resizes to.
		sessionManagerGUIVars = new GUIFadeVariables(Color.white, true, -100f, new Vector2(456,252));
		saveSessionGUIVars = new GUIFadeVariables(new Color(1,1,1,0), false, 100f, new Vector2(600,350));
		openSessionGUIVars = new GUIFadeVariables(new Color(1,1,1,0), false, 100f, new Vector2(600,600));
		newSessionGUIVars = new GUIFadeVariables(new Color(1,1,1,0), false, 100f, new Vector2(600,600));
		loadSessionGUIVars = new GUIFadeVariables(new Color(1,1,1,0), false, -100, new Vector2(290,455));
		currentActiveFadeVariables = sessionManagerGUIVars;
		
		// Components are 0-255 values divided by 255 because Color takes 0..1 floats;
		// Dictionary.Add throws on a repeated key.
		catagoryColorDict.Add("Zoology", new Color(204f/255f, 50f/255f, 60f/255f));
		catagoryColorDict.Add("Biology", new Color(204f/255f, 50f/255f, 157f/255f));
		catagoryColorDict.Add("Microbiology", new Color(154f/255f, 50f/255f, 204f/255f));
		catagoryColorDict.Add("Paleontology", new Color(96f/255f, 50f/255f, 204f/255f));
		catagoryColorDict.Add("Botany", new Color(61f/255f, 96f/255f, 145f/255f));
		
		catagoryColorDict.Add("Human Anatomy", new Color(50f/255f, 159f/255f, 204f/255f));
		catagoryColorDict.Add("Earth Science", new Color(50f/255f, 204f/255f, 172f/255f));
		catagoryColorDict.Add("Mechanical", new Color(50f/255f, 204f/255f, 114f/255f));
		catagoryColorDict.Add("Chemistry", new Color(50f/255f, 204f/255f, 141f/255f));
		
		
		newSessionData = FindObjectOfType(typeof(NewSessionData)) as NewSessionData;
		// Places the window 232 pixels right of the dock's current offset, the same rule OnGUI
		// applies every frame.
		actualWindowRect = new Rect(232+leftDock.GetXOffset(), 47, 456, 354);
		
		saveSessionIsEnabled = true;
		
	}
	void Update() 
	{
		// Closing by click needs all of these: shown state, left button pressed this frame,
		// pointer outside the window, createLinkGUI present with the pointer not over it, and no
		// load panel showing.
		if(guiState == GuiState.hidden) StartCoroutine(PopOut());
		else if(guiState == GuiState.shown && Input.GetMouseButtonDown(0) && !Utilities.MouseInGuiRect(actualWindowRect) && createLinkGUI != null && !createLinkGUI.MouseInGuiRect() && !showingLoadSession) StartCoroutine(ShrinkIn());
	}
	
	/// <summary>
	/// The state changes to popping before the animation, so Update does not start a second PopOut
	/// on the next frame; the height resets to the main menu's 252.
	/// </summary>
	IEnumerator PopOut()
	{
		sessionManagerGUIVars.desiredSize.y = 252;
		actualWindowRect.height = 252;
		guiState = GuiState.popping;
		yield return StartCoroutine(InterpolateGUIVariables(Vector2.one, Color.white));
		guiState = GuiState.shown;
	}
	/// <summary>
	/// After the animation this tells the dock, disables the component and resets every panel, so
	/// the next opening starts on the main menu at 456x252.
	/// </summary>
	IEnumerator ShrinkIn()
	{	
		guiState = GuiState.shrinking;
		yield return StartCoroutine(InterpolateGUIVariables(new Vector2(0.1f,0.1f), new Color(1,1,1,0)));
		leftDock.SetSessionManagerState(false);
		guiState = GuiState.hidden;
		enabled = false;
		sessionManagerGUIVars.SetActiveState (true);
		saveSessionGUIVars.SetActiveState (false);
		openSessionGUIVars.SetActiveState (false);
		newSessionGUIVars.SetActiveState (false);
		loadSessionGUIVars.SetActiveState (false);
		
		
		actualWindowRect.width = 456;
		actualWindowRect.height = 252;
		
		switchModel = false;
		currentActiveFadeVariables = sessionManagerGUIVars;

	}
	
	/// <summary>
	/// Animates for 0.25 s starting from the current scale and color, so an interrupted animation
	/// resumes from where it stopped. Each frame the master alpha overwrites every panel's alpha.
	/// </summary>
	IEnumerator InterpolateGUIVariables(Vector2 finalSize, Color finalColor)
	{
		float time = 0;
		float duration = 0.25f;
		Vector2 initialSize = guiScaleVector;
		Color initialColor = masterGUIColor;

		// The pivot is 314 pixels (159 + 155) right of the dock offset, 37 down, so scaling grows
		// from and shrinks toward that point.
		guiScalePos = new Vector2(159 + 155 + leftDock.GetXOffset(), 37);
		while(time < duration)
		{
			float percent = time/duration;
			guiScaleVector = Vector2.Lerp(initialSize, finalSize, scaleCurve.Evaluate(percent));
			masterGUIColor = Color.Lerp(initialColor, finalColor, scaleCurve.Evaluate(percent));
			sessionManagerGUIVars.ApplyGloblaAlpha(masterGUIColor.a);
			saveSessionGUIVars.ApplyGloblaAlpha(masterGUIColor.a);
			openSessionGUIVars.ApplyGloblaAlpha(masterGUIColor.a);
			newSessionGUIVars.ApplyGloblaAlpha(masterGUIColor.a);
			loadSessionGUIVars.ApplyGloblaAlpha(masterGUIColor.a);
			yield return null;
			// Time advances after the yield, so the first frame uses percent 0 and the last frame
			// stops short of 1; the two lines after the loop snap to the exact final values.
			time += Time.deltaTime;
		}
		masterGUIColor = finalColor;
		guiScaleVector = finalSize;
	}
	
	/// <summary>
	/// The incoming panel is activated at its out position with zero alpha before the loop.
	/// Example, main menu to save where the curve gives 0.5: the menu is at x -50 with alpha 0.5,
	/// save is at x 50 with alpha 0.5, and the window is halfway from 456x252 to 600x350, so
	/// 528x301.
	/// </summary>
	IEnumerator TransitionBetweenGUI(GUIFadeVariables fadeMeIn)
	{
		float time = 0;
		float duration = 0.25f;
		
		GUIFadeVariables fadeMeOut = currentActiveFadeVariables;
		
		fadeMeIn.xOffset = fadeMeIn.outXPosition;
		fadeMeIn.guiColor = new Color(1,1,1,0);
		fadeMeIn.isActive = true;
		
		Vector2 initialWindowSize = new Vector2(actualWindowRect.width, actualWindowRect.height);
		
		while(time < duration)
		{
			float percent = time/duration;
			fadeMeOut.xOffset = Mathf.Lerp(0, fadeMeOut.outXPosition, scaleCurve.Evaluate(percent));
			// The outgoing alpha always starts from 1, not from the panel's current alpha.
			fadeMeOut.guiColor.a = Mathf.Lerp(1, 0, scaleCurve.Evaluate(percent));
			
			fadeMeIn.xOffset = Mathf.Lerp(fadeMeIn.outXPosition, 0, scaleCurve.Evaluate(percent));
			
			fadeMeIn.guiColor.a = Mathf.Lerp(0,1, scaleCurve.Evaluate(percent));
			
			Vector2 windowSize = Vector2.Lerp(initialWindowSize, fadeMeIn.desiredSize, scaleCurve.Evaluate(percent));
			
			actualWindowRect.width = windowSize.x;
			actualWindowRect.height = windowSize.y;

			yield return null;
			time += Time.deltaTime;
		}
		// Final values are forced after the loop because the last frame's percent is below 1; the
		// outgoing panel is deactivated so it stops drawing.
		fadeMeOut.guiColor = new Color(1,1,1,0);
		fadeMeOut.xOffset = fadeMeOut.outXPosition;
		fadeMeOut.isActive = false;
		fadeMeIn.guiColor = Color.white;
		fadeMeIn.xOffset = 0;
		
		actualWindowRect.width = fadeMeIn.desiredSize.x;
		actualWindowRect.height = fadeMeIn.desiredSize.y;
		
		if(fadeMeIn == sessionManagerGUIVars)
		{
			switchModel = false;
		}
		
		// This field changes only here, when the animation finishes.
		currentActiveFadeVariables = fadeMeIn;
	
	}
	
	void OnGUI()
	{
	    GUI.skin = stdSkin;
	    // Unity draws GUI with lower depth values on top, so GUIs with depth below 8 cover this
	    // window.
	    GUI.depth = 8;
	    // Everything drawn after this call is scaled by guiScaleVector around guiScalePos and
	    // tinted by the master color.
	    GUIUtility.ScaleAroundPivot(guiScaleVector, guiScalePos);
	    GUI.color = masterGUIColor;
	    actualWindowRect.x = 232 + leftDock.GetXOffset();
	    GUI.Box(new Rect(actualWindowRect.x,actualWindowRect.y, actualWindowRect.width,actualWindowRect.height),"");
	    GUI.Box(new Rect(actualWindowRect.x+70,actualWindowRect.y-10,24,13), "", "box_upperTick");
	
	
	    // Draw Login Requirement
	    bool userHasAccess = false;
	    if(globals.userIsLoggedIn || globals.validLicenseExists)
	    {
	        userHasAccess = true;
	    }
	    // Inner area inset by 10 pixels on each side; all panels draw in this group's coordinates.
	    Rect actualWindow = new Rect(actualWindowRect.x+10, actualWindowRect.y+10, actualWindowRect.width-20, actualWindowRect.height-20);
	    GUI.BeginGroup(actualWindow);
	
	    // The load panel is drawn before GUI.enabled is set from access, so login state does not
	    // disable it.
	    DrawLoadSession();
	
	    GUI.enabled = userHasAccess;
	    DrawMainMenu();
	    DrawNewSession();
	    DrawOpenSession();
	    DrawSaveSession();
	    #region ui locked
	    // Covers the area below the 29-pixel title row with a fader box, lock image and login
	    // button; GUI.enabled is set back to true first so the button stays clickable.
	    if(!userHasAccess && showingLoadSession == false)
	    {
	        GUI.enabled = true;
	        GUI.Box(new Rect(0, 0+29, actualWindowRect.width-20, actualWindowRect.height-20-35), "", "fader");
	        GUI.DrawTexture( new Rect(45, 94, 101, 148), lockImage); 
	        GUI.Label(new Rect(160, 129, 181, 0), CSTermManager.GetLabelFromFrameAndLanguage(4670,CSTermManager.currentLanguage,"You must be logged in to access the Session Manager"), "Header2");
	        if(GUI.Button(new Rect(161, 208, 172, 28), CSTermManager.GetLabelFromFrameAndLanguage(4552,CSTermManager.currentLanguage,"Login")))
	        {
	            HideSessionManager();
	            loginWindow.enabled = true;   
	        }
	    }
	#endregion
	
	    GUI.EndGroup();
	    // Reports the window rectangle to MouseOverGUI on each OnGUI call.
	    MouseOverGUI.CheckRectangle(actualWindowRect);
	}
	
	/// <summary>
	/// The panel's own color replaces GUI.color, so the panel's alpha controls its fade; the group
	/// is shifted by xOffset for the slide. Each row is an icon and text under an invisible 435x100
	/// button covering the whole row.
	/// </summary>
	void DrawMainMenu()
	{
		if(sessionManagerGUIVars.isActive == false) return;
		GUI.color = sessionManagerGUIVars.guiColor;
		float xOffset = sessionManagerGUIVars.xOffset;
		
		Rect subBrowserRect = new Rect(xOffset,0,actualWindowRect.width-20,actualWindowRect.height-20);
		GUI.BeginGroup(subBrowserRect);
		
		GUI.Label(new Rect(0,0,actualWindowRect.width-20,20), CSTermManager.GetLabelFromFrameAndLanguage(4522,CSTermManager.currentLanguage,"Session Manager"), "title");
		
		GUI.BeginGroup(new Rect(0,30,435,100), "", "blackButtonBG");
		
		GUI.DrawTexture(new Rect(6,11,98,86), openSessionIcon);
		GUI.Label(new Rect(110,15,200,30), CSTermManager.GetLabelFromFrameAndLanguage(4526,CSTermManager.currentLanguage,"Open Session"), "Header1");
		GUI.Label(new Rect(110,43,312,50), CSTermManager.GetLabelFromFrameAndLanguage(4527,CSTermManager.currentLanguage,"Click here to open a previously saved session"));
		if(GUI.Button(new Rect(0,0,435,100),"","blackButtonStroke"))
		{
			// Starts filling the session list and the slide together, so the list can fill while
			// it animates in.
			StartCoroutine(openSessionGUI.PopulateSessionList_Smooth());
			StartCoroutine(TransitionBetweenGUI(openSessionGUIVars));
		}
		GUI.EndGroup();
		
		// The Save row is disabled when saveSessionIsEnabled is false, even for users with access.
		GUI.enabled = saveSessionIsEnabled;
		GUI.BeginGroup(new Rect(0,132,435,100), "", "blackButtonBG");
		
		GUI.DrawTexture(new Rect(14,5,75,96), saveSessionIcon);
		GUI.Label(new Rect(110,15,200,30), CSTermManager.GetLabelFromFrameAndLanguage(4528,CSTermManager.currentLanguage,"Save Session"), "Header1");
		GUI.Label(new Rect(110,43,312,50), CSTermManager.GetLabelFromFrameAndLanguage(4529,CSTermManager.currentLanguage,"Click here to save your current session"));
		if(GUI.Button(new Rect(0,0,435,100),"","blackButtonStroke"))
		{
			if(saveSessionGUI != null)
			{
				saveSessionGUI.Initialize();
			}
			StartCoroutine(TransitionBetweenGUI(saveSessionGUIVars));
		}
		GUI.EndGroup();
		
		// Sets GUI.enabled to true, so panels drawn after this one in the same OnGUI call draw
		// enabled.
		GUI.enabled = true;
		GUI.EndGroup();
	}

	void DrawNewSession()
	{
		if(newSessionGUIVars.isActive == false) return;
		GUI.color = newSessionGUIVars.guiColor;
		float xOffset = newSessionGUIVars.xOffset;
		Rect rightRect = new Rect(xOffset,0,actualWindowRect.width-20,actualWindowRect.height-20);
		GUI.BeginGroup(rightRect);
		// The back button is sized from its localized label, so it fits the text in any language.
		Vector2 backButtonArea = stdSkin.GetStyle("backButton").CalcSize(new GUIContent(CSTermManager.GetLabelFromFrameAndLanguage(4522,CSTermManager.currentLanguage,"Session Manager")));
		if(GUI.Button(new Rect(0,0,backButtonArea.x, backButtonArea.y), CSTermManager.GetLabelFromFrameAndLanguage(4522,CSTermManager.currentLanguage,"Session Manager"), "backButton"))
		{
			StartCoroutine(TransitionBetweenGUI(sessionManagerGUIVars));
		}
		
		Vector2 newWindowTitle = stdSkin.GetStyle("title").CalcSize(new GUIContent(CSTermManager.GetLabelFromFrameAndLanguage(4523,CSTermManager.currentLanguage,"New Session")));
		
		GUI.Label(new Rect(164, 5, newWindowTitle.x, newWindowTitle.y), CSTermManager.GetLabelFromFrameAndLanguage(4523,CSTermManager.currentLanguage,"New Session"), "Title");
		
		if(DataManifest.ManifestIsReady())
		{
			GUI.SetNextControlName("dummy1");
			GUI.TextArea(new Rect(actualWindowRect.width - 20 - 10, 5, 200, 24), "", GUIStyle.none);
			
			
			
			GUI.SetNextControlName("searchbar");
			searchString = GUI.TextArea(new Rect(actualWindowRect.width - 20 - 210, 5, 200, 24), searchString);
			
			// Removes one trailing newline, which TextArea adds on Enter, keeping the search text
			// single-line.
			if(searchString.Length >0 && searchString[searchString.Length - 1] == '\n') searchString = searchString.Substring(0, searchString.Length - 1);
			
			string currectControl = GUI.GetNameOfFocusedControl();
			// While the search bar has focus, the "Search" placeholder is cleared and the list is
			// filtered every frame. When focus is elsewhere and the text is empty, the placeholder
			// returns; no filtering runs then.
			if(currectControl == "searchbar")
			{
				if(searchString == "Search")
				{
					searchString = "";
				}
				newSessionData.FilterList(searchString);
			}
			else if(GUI.GetNameOfFocusedControl() != "searchbar" && searchString.Length == 0) searchString = "Search";
			
			
			// Non-public items appear only when Version.IsAlpha() is true. They are counted first
			// so the scroll content height is shownCount*111; for example, 3 items give 333
			// pixels.
			bool A_Version = Version.IsAlpha();
			int shownCount = 0;
			foreach(CSData_ManifestItem item in newSessionData.sessionsListToDisplay)
				if(A_Version || item.isPublic) shownCount++;
			scrollVector = GUI.BeginScrollView(new Rect(2,41,actualWindowRect.width-25,actualWindowRect.height-57-6), scrollVector, new Rect(0,0,actualWindowRect.width-56,shownCount*111));
			
			float yVal = 0;
			foreach(CSData_ManifestItem manifestItem in newSessionData.sessionsListToDisplay)
			{
				if(A_Version == false && manifestItem.isPublic == false) continue;
				Color oldColor = GUI.color;
				
				Rect backgroundArea = new Rect(0,yVal,actualWindowRect.width-39,110);
				
				GUI.Box(backgroundArea,"","BlackButtonBG");
				
				// Clicking a row resets the loader, slides in the load panel and starts a session
				// with the item's dataName.
				if(GUI.Button(backgroundArea,"","BlackButtonStroke"))
				{
					loadContentGUI.ResetProcesses();
					StartCoroutine(TransitionBetweenGUI(loadSessionGUIVars));
					sessionManager.StartNewSession(manifestItem.dataName);
				}
				
				Rect imageArea = new Rect(5,5+yVal,100,100);
				
				// The thumbnail background takes the item color but keeps the current alpha, so it
				// fades with the panel.
				Color imageColor = manifestItem.GetMyColor();
				imageColor.a = oldColor.a;
				GUI.color = imageColor;
				
				GUI.DrawTexture(imageArea, thumbBG);
				GUI.color = oldColor;
				
				GUI.DrawTexture(imageArea, thumbUnderlay);
				if(manifestItem.GetMyThumbnail() != null)
				{
					GUI.DrawTexture(imageArea, manifestItem.GetMyThumbnail());
				}
				GUI.DrawTexture(imageArea, thumbOverlay);
				
				GUI.Label(new Rect(5+100+7,8+yVal,backgroundArea.width-112,20), manifestItem.title, "header1");
				
				GUI.Label(new Rect(112,43 + yVal,backgroundArea.width-112, 72), manifestItem.disc);
				
				Color newCatColor = Color.white;
				// On a miss TryGetValue writes the default color, but it is applied only on a hit,
				// so unknown categories draw in the current color.
				if (catagoryColorDict.TryGetValue(manifestItem.catagory, out newCatColor))
				{
					newCatColor.a = GUI.color.a;
					GUI.color = newCatColor;
				}
				
				Vector2 catArea = stdSkin.GetStyle("header3").CalcSize(new GUIContent(manifestItem.catagory));
				
				// Right-aligns the category label with a 6-pixel margin at the top of the row.
				GUI.Label(new Rect(backgroundArea.width-catArea.x -6,yVal,catArea.x,catArea.y), manifestItem.catagory, "header3");
				
				GUI.color = oldColor;
				
				// The 111-pixel stride (110 row plus 1 gap) matches the content height computed
				// above.
				yVal+=111;
				
			}
	
			
			GUI.EndScrollView();
		}
		else
		{
			// Shows a spinner until the manifest is ready; the returned value is stored and passed
			// back on the next frame.
			spinnerVal = CSGUIWidgets.DrawSpinner(new Vector2(350,7),spinnerVal, "Waiting for data manifest...");
		}
		
		GUI.EndGroup();
		GUI.color = Color.white;
		
	}
	
	void DrawOpenSession()
	{
		if(openSessionGUIVars.isActive == false) return;
		GUI.color = openSessionGUIVars.guiColor;
		float xOffset = openSessionGUIVars.xOffset;
		Rect rightRect = new Rect(xOffset,0,actualWindowRect.width-20,actualWindowRect.height-20);
		GUI.BeginGroup(rightRect);

		Vector2 backButtonArea = stdSkin.GetStyle("backButton").CalcSize(new GUIContent(CSTermManager.GetLabelFromFrameAndLanguage(4522,CSTermManager.currentLanguage,"Session Manager")));
		if(GUI.Button(new Rect(0,0,backButtonArea.x, backButtonArea.y), CSTermManager.GetLabelFromFrameAndLanguage(4522,CSTermManager.currentLanguage,"Session Manager"), "backButton"))
		{
			StartCoroutine(TransitionBetweenGUI(sessionManagerGUIVars));
		}

		// Open-session content draws inside this slid group, so its coordinates are relative to
		// the panel.
		openSessionGUI.OpenSessionGUIContent();

		GUI.EndGroup();
		GUI.color = Color.white;
	}
	
	void DrawSaveSession()
	{
		if(saveSessionGUIVars.isActive == false) return;
		GUI.color = saveSessionGUIVars.guiColor;
		float xOffset = saveSessionGUIVars.xOffset;
		Rect rightRect = new Rect(xOffset,0,actualWindowRect.width-20,actualWindowRect.height-20);
		GUI.BeginGroup(rightRect);

		Vector2 backButtonArea = stdSkin.GetStyle("backButton").CalcSize(new GUIContent(CSTermManager.GetLabelFromFrameAndLanguage(4522,CSTermManager.currentLanguage,"Session Manager")));
		if(GUI.Button(new Rect(0,0,backButtonArea.x, backButtonArea.y), CSTermManager.GetLabelFromFrameAndLanguage(4522,CSTermManager.currentLanguage,"Session Manager"), "backButton"))
		{
			StartCoroutine(TransitionBetweenGUI(sessionManagerGUIVars));
		}
		
		// Save-session content draws inside this slid group and fades with the panel's color.
		saveSessionGUI.SessionManagerGUIContent();
		
		GUI.EndGroup();
		GUI.color = Color.white;
	}
	
	/// <summary>
	/// Callers must run this with StartCoroutine. It returns early when this panel is already
	/// shown; otherwise it re-enables the component and waits a frame, letting Update start PopOut,
	/// before sliding the panel in.
	/// </summary>
	public IEnumerator OpenToNewSession()
	{
		closeOtherWindows();

		if(guiState == GuiState.shown && newSessionGUIVars.isActive == true)
		{
			yield break;
		}
		enabled = true;
		yield return null;

		StartCoroutine(TransitionBetweenGUI(newSessionGUIVars));
	}
	
	/// <summary>
	/// Same sequence as OpenToNewSession, and also starts filling the session list.
	/// </summary>
	public IEnumerator OpenToOpenSession()
	{
		closeOtherWindows();
		if(guiState == GuiState.shown && openSessionGUIVars.isActive == true)
		{
			yield break;
		}
		enabled = true;
		yield return null;
			
		StartCoroutine(openSessionGUI.PopulateSessionList_Smooth());
		StartCoroutine(TransitionBetweenGUI(openSessionGUIVars));
	}
	
	/// <summary>
	/// Same sequence as OpenToNewSession; it calls saveSessionGUI.Initialize only when that
	/// component exists.
	/// </summary>
	public IEnumerator OpenToSaveSession()
	{
		closeOtherWindows();
		if(guiState == GuiState.shown && saveSessionGUIVars.isActive == true)
		{
			yield break;
		}
		enabled = true;
		yield return null;
		
		if(saveSessionGUI != null)
		{
			saveSessionGUI.Initialize();
		}
		
		StartCoroutine(TransitionBetweenGUI(saveSessionGUIVars));
	}
	/// <summary>
	/// Shrinks the info window when it is enabled, so it and the session manager are not both open.
	/// </summary>
	void closeOtherWindows()
	{
		if(drawInfoWindow.enabled)
		{
			StartCoroutine(drawInfoWindow.ShrinkIn());
		}
	}
	
	/// <summary>
	/// Sets showingLoadSession on every OnGUI call; drawing is delegated to loadContentGUI with the
	/// slid rectangle.
	/// </summary>
	void DrawLoadSession()
	{
		if(loadSessionGUIVars.isActive == false)
		{
			showingLoadSession = false;
			return;
		}
		showingLoadSession = true;
		GUI.color = loadSessionGUIVars.guiColor;
		float xOffset = loadSessionGUIVars.xOffset;
		
		Rect subBrowserRect = new Rect(xOffset,0,actualWindowRect.width-20,actualWindowRect.height-20);
		
		loadContentGUI.Draw(subBrowserRect);
		
		
	}

	
	/// <summary>
	/// Per-panel animation state; the constructor puts active panels at offset 0 and inactive ones
	/// at their out position.
	/// </summary>
	class GUIFadeVariables
	{
		public Color guiColor;
		public float xOffset;
		public bool isActive;
		public float outXPosition;
		public Vector2 desiredSize;
		public GUIFadeVariables(Color myColor, bool active, float outPos, Vector2 windowSize)
		{
			guiColor = myColor;
			isActive = active;
			outXPosition = outPos;
			desiredSize = windowSize;
			if(isActive == true)
			{
				xOffset = 0;
			}
			else 
			{
				xOffset = outPos;
			}
		}
		/// <summary>
		/// Changes only the alpha, so each panel keeps its own RGB.
		/// </summary>
		public void ApplyGloblaAlpha(float globalAlpha)
		{
			guiColor.a = globalAlpha;
		}
		/// <summary>
		/// Switches state instantly with no animation; ShrinkIn uses it to reset all panels while
		/// hidden.
		/// </summary>
		public void SetActiveState(bool state)
		{
			isActive = state;
			if(isActive == true)
			{
				guiColor = new Color(1,1,1,1f);
				xOffset = 0;
			}
			else 
			{
				guiColor = new Color(1,1,1,0);
				xOffset = outXPosition;
			}
		}
	}
}
