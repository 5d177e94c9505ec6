/*
 * Draws a small box in the screen's top-right corner holding a log toggle, a fullscreen button
 * and, outside the web player and editor, a quit button. OnGUI recomputes the login text from
 * globals every frame, measures it, sizes the box from that width and places each button at a
 * fixed offset from it. The Get...Center methods use the same offsets to return screen x positions
 * of those controls. Awake must run before OnGUI, since OnGUI reads globals and quitGUI.
 */
using UnityEngine;

public class DrawUpperRightDock : MonoBehaviour {
	
	public GUISkin upperRightSkin;
	public GUISkin stdSkin;
	public Texture2D minimizeIcon;
	public Texture2D maximizeIcon;
	public Texture2D redXIcon;
	public Texture2D greenCheckIcon;
	public Texture2D warningIcon;
	public Vector2 size;
	public Vector2 offset;
	
	private Rect dockRect;
	private Rect quitRect;
	private bool loginState;
	private bool logState;
	private string loginText;
	private bool showLogWarning;

	// helpers
	private DrawLoginWindow loginWindow;
	private DrawLog logGUI;
	private DrawQuit quitGUI;
	private GlobalVariables globals;
	/// <summary>
	/// addX shrinks the box from the left without moving its right edge, subX shifts the buttons
	/// left inside the box, and subW narrows the computed width.
	/// </summary>
	private float addX = 40;
	private float subW = 0;
	private float subX = 41;
	
	
	public void SetLoginState(bool state) {
		this.loginState = state;
	}
	
	public void SetLogState(bool state) {
		this.logState = state;
	}
	
	public float GetLoginCenter() {
		// Half the measured login text width plus 19, offset from the box's left edge.
		return dockRect.x + 0.5f * upperRightSkin.GetStyle("loginStyle").CalcSize(new GUIContent(loginText)).x + 19;
	}
	
	public float GetLogIconCenter() {
		// The log toggle spans textWidth + 25 - subX to textWidth + 47 - subX inside the box, so
		// its center is textWidth + 36 - subX; with text width 100 that is dockRect.x + 95.
		return dockRect.x + upperRightSkin.GetStyle("loginStyle").CalcSize(new GUIContent(loginText)).x + 36 - subX;
	}
	
	public float GetQuitIconCenter() {
		return dockRect.x + quitRect.x + quitRect.width/2;
	}
	
	/// <summary>
	/// Holds only until the next OnGUI, which overwrites loginText from globals.userAuthorization;
	/// an empty name falls back to the localized login label.
	/// </summary>
	public void SetUserName(string userName) {
		if( userName.Length > 0 ) {
			this.loginText = userName;
		} else {
			this.loginText = CSTermManager.GetLabelFromFrameAndLanguage(4552, CSTermManager.currentLanguage, "Login");
		}
	}
	
	
	// Use this for initialization
	void Awake () {
		loginWindow = GetComponent(typeof(DrawLoginWindow)) as DrawLoginWindow;
		logGUI = GetComponent(typeof(DrawLog)) as DrawLog;
		quitGUI = GetComponent(typeof(DrawQuit)) as DrawQuit;
		globals = FindObjectOfType(typeof(GlobalVariables)) as GlobalVariables;
	}

	void Start() {
		loginText = CSTermManager.GetLabelFromFrameAndLanguage(4552, CSTermManager.currentLanguage, "Login");
	}
	
	void OnGUI () {
		GUI.depth = 10;
		GUI.skin = upperRightSkin;
		
		// set login text
		if(globals.userAuthorization == null) {
			// With no authorization the localized login label is shown, otherwise the user's
			// email.
			loginText = CSTermManager.GetLabelFromFrameAndLanguage(4552, CSTermManager.currentLanguage, "Login");
		}
		else
		{
			loginText = globals.userAuthorization.GetUser().email;
		}

		Vector2 loginTextSize = upperRightSkin.GetStyle("loginStyle").CalcSize(new GUIContent(loginText));
		
		float dockWidth;
		bool allowQuit;
		
		// In the web player or editor the box is 22 px narrower, exactly the quit button's slot,
		// and the quit component is disabled.
		if(Application.isWebPlayer || Application.isEditor) {
			dockWidth = loginTextSize.x + 80 - subW;
			allowQuit = false;
			quitGUI.enabled = false;
		} else {
			dockWidth = loginTextSize.x + 102 - subW;
			allowQuit = true;
		}
		
		// The right edge always lands at Screen.width + 6 and the top at -8, so the border runs
		// past the screen edge; with text width 100 outside the web player, dockWidth is 202, x is
		// Screen.width - 156 and width is 162.
		dockRect = new Rect(Screen.width - dockWidth + 6 + addX, -8, dockWidth - addX, 38);
		GUI.Box(dockRect, string.Empty);
		GUI.BeginGroup(dockRect);
		
		GUI.skin = stdSkin;
		// Positions inside the group are relative to the box; with text width 100 the log,
		// maximize and quit buttons start at x 84, 106 and 128, each 22 px wide.
		Texture2D logTexture = greenCheckIcon;
		
		if(showLogWarning) {
			logTexture = warningIcon;
		}
			
		// log
		LogManager.showLog = GUI.Toggle(new Rect(loginTextSize.x + 25 - subX,11,22,22), LogManager.showLog, logTexture, "subtleButton");
		
		// maximize
		if(GUI.Button(new Rect(loginTextSize.x + 47 - subX,11,22,22), maximizeIcon, "subtleButton")) {
			ToggleFullscreen();
		}
		// quit
		if(allowQuit) {
			quitRect = new Rect(loginTextSize.x + 69 - subX,11,22,22);
			if(GUI.Button(quitRect, redXIcon, "subtleButton")) {
				quitGUI.Show();
			}
		}
		GUI.EndGroup();
		
		/*** for ESC button ***/
		if ( Input.GetKey(KeyCode.Escape) && Screen.fullScreen ) {
			// While Escape is held in fullscreen this drops back to a window.
			ToggleFullscreen();
		}

		MouseOverGUI.CheckRectangle(dockRect);
	}
	
	/// <summary>
	/// Leaving fullscreen always goes to a 1024x768 window; entering uses the monitor's current
	/// resolution.
	/// </summary>
	void ToggleFullscreen() {
		if( Screen.fullScreen ) {
			Screen.SetResolution(1024, 768, false);
		} else {			
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
		}
	}
}
