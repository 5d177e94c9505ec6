using UnityEngine;


/// <summary>
/// Data and drawing for one toolbar button; handlers match it by toolName.
/// </summary>
public class StandardToolButton {
	
	public string toolName;
	// need to set image array of gui tools
	public int toolGroup;
	private Texture2D _toolIcon;
	private string _iconName;
	public string buttonStyle;
	public Vector2 buttonPositon;
	public Vector2 buttonSize = new Vector2(32,32);
	
	private bool _isActive;
	public bool isEnabled;
	public bool isHidden;
	
	// the sole reason this got refactored to include this variable is for the new click offsets onboarding...
	private Vector2 _buttonPosition_abs;
	
	// This isn't used anywhere, but I made it for future ordering purposes...
	public enum ToolCatagory {
		camera, dissect, label
	}
	
	public ToolCatagory toolCatagory;
	
	public StandardToolButton (){
		toolName = string.Empty;
		toolGroup = -1;
		_toolIcon = null;
		buttonStyle = null;
		_isActive = false;
		isEnabled = false;
		isHidden = false;
	}
	
	/// <summary>
	/// Sets and gets active, but it also checks isEnabled and isHidden
	/// </summary>
	/// <value>
	/// The is active.
	/// </value>
	public bool isActive {
		get { return _isActive; }
		set {
			// only stick if the button is enabled and not hidden
			if (isEnabled && !isHidden){
					_isActive = value;
			} else {
				_isActive = false;
			}
		}
	}
	
	/// <summary>
	/// Get the current icon name and set a new icon name to load.
	/// </summary>
	/// <value>
	/// The name of the icon.
	/// </value>
	public string iconName {
		// The loaded texture's name once loaded, the requested name before that.
		get { return _toolIcon != null ? _toolIcon.name : _iconName; }
		// Dropping the texture makes DrawButton load the new name on its next call.
		set { _iconName = value; _toolIcon = null; }
	}
	

	public Rect getButtonRect() {
		return new Rect(buttonPositon.x, buttonPositon.y, buttonSize.x, buttonSize.y);
	}
	
	/// <summary>
	/// Draws the button.
	/// </summary>
	public void DrawButton() {
		if (_toolIcon == null) {
			// Loaded on first draw; a missing icon is retried every draw, and the button isn't
			// drawn until it loads.
			_toolIcon = (Texture2D) Resources.Load(_iconName, typeof(Texture2D));
			if (_toolIcon == null) {
				Debug.Log("Cannot find icon " + _iconName + " in the resources");
				return;
			}
		}
		
		GUI.enabled = isEnabled;
		
		GUI.Toggle(new Rect(buttonPositon.x, buttonPositon.y, buttonSize.x, buttonSize.y), _isActive, new GUIContent(_toolIcon, toolName), buttonStyle);
		
		// Screen position is kept for MouseOverButton and GetAbsPos, which run outside OnGUI where
		// group offsets aren't known.
		_buttonPosition_abs = GUIUtility.GUIToScreenPoint(buttonPositon);

		// Restores GUI.enabled so later controls aren't drawn disabled.
		if (!isEnabled) { GUI.enabled = true; }		
	}
	
	/// <summary>
	/// Draws the button. override
	/// </summary>
	public void DrawButton(Vector2 pos) {
		buttonPositon = pos;
		DrawButton();
	}
	
	/// <summary>
	/// Determines whether this instance's mouse is over button.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance mouse over button; otherwise, <c>false</c>.
	/// </returns>
	// function uses input mouse position, which is y up from bottom left of screen
	// but button position stuff is based on unity gui space, which is y down from top left
	public bool MouseOverButton() {
		if (!isEnabled || isHidden){ return false;}
		
		Vector2 mousePosInGUISpace = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		// Until the button has been drawn once, the stored position is zero.
		Rect buttonRectInScreenSpace = new Rect(_buttonPosition_abs.x, _buttonPosition_abs.y, buttonSize.x, buttonSize.y);
		return buttonRectInScreenSpace.Contains(mousePosInGUISpace);
	}
	
	public Vector2 GetAbsPos(){
		return _buttonPosition_abs;
	}
	
}
