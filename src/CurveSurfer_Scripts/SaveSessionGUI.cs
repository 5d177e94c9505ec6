/*
 * Draws the "Save Session" panel, where the user edits the current session's title, description
 * and tags and saves it or a copy through SessionManager.SaveSession. While a save runs the form
 * is replaced by a spinner, or by the error message if the save threw or a web update failed.
 * Local saves close the panel through a timed coroutine, while web saves wait for the web
 * directory's update events, which the component subscribes to the same way the open panel does.
 * Initialize resets the saving state before the panel is shown again.
 */
using UnityEngine;
using System.Collections;
using System;

public class SaveSessionGUI : MonoBehaviour {
	public Texture2D warningIcon;
    public Texture2D saveSessionIcon;
    public Vector2 offset = new Vector2(0, 0);
 	
	private DrawSessionManager sessionManagerGUI;
    private SessionManager sessionManager;
	/// <summary>
	/// While true, the form is hidden and a spinner or error message is shown instead.
	/// </summary>
	private bool isSaving = false;
	private string errorMessage = string.Empty;
    private float spinnerValue = 0;
    private bool availableOnWeb = false;
    private CSSession sessionToSave;
    private bool eventsAttached;
	
	/// <summary>
	/// Subscription retries in Update rely on sessionManager being found here first.
	/// </summary>
	void Awake() {
        sessionManager = FindObjectOfType(typeof(SessionManager)) as SessionManager;
		sessionManagerGUI = GetComponent<DrawSessionManager>();
	}

    void OnDisable() {
        if(sessionManager != null && sessionManager.webSessionDir != null) {
            sessionManager.webSessionDir.OnUpdateSessionCompleted -= new WebSessionDirectory.UpdateSessionCompletedEvent(OnUpdateWebSessionCompleted);
            sessionManager.webSessionDir.OnUpdateSessionFailed -= new WebSessionDirectory.UpdateSessionFailedEvent(OnUpdateWebSessionFailed);
            eventsAttached = false;
        }
    }

    void OnEnable() {
        if(sessionManager != null && sessionManager.webSessionDir != null) {
            sessionManager.webSessionDir.OnUpdateSessionCompleted += new WebSessionDirectory.UpdateSessionCompletedEvent(OnUpdateWebSessionCompleted);
            sessionManager.webSessionDir.OnUpdateSessionFailed += new WebSessionDirectory.UpdateSessionFailedEvent(OnUpdateWebSessionFailed);
            eventsAttached = true;
        }
    }

    void Update() {
        if(!eventsAttached) OnEnable();
    }

	/// <summary>
	/// Clears a leftover error or saving state so that reopening the panel shows the form rather
	/// than the spinner or an old message.
	/// </summary>
	public void Initialize()
	{
		errorMessage = string.Empty;
		isSaving = false;
	}

	public void SessionManagerGUIContent()
	{
        // Guarantees a session object for the text fields to edit, even when nothing has been
        // loaded.
        if (sessionManager.currentSession == null) {
            sessionManager.currentSession = new CSSession();
        }

        Vector2 drawSize = new Vector2(600, 350);

        GUI.Label(new Rect(0, 5, drawSize.x, 105), new GUIContent(CSTermManager.GetLabelFromFrameAndLanguage(4528, CSTermManager.currentLanguage, "Save Session"), saveSessionIcon), "title");

		if (isSaving) {
            if(errorMessage.Length > 0)
            {
			    CSGUIWidgets.ErrorMessage(new Vector2(104, 124), errorMessage, 500, warningIcon);
            }
            else
            {
                spinnerValue = CSGUIWidgets.DrawSpinner(new Vector2(224, 117), spinnerValue, "Saving session..");
            }
		} else {
            // start new edit box
            GUILayout.BeginArea(new Rect(0, 100, drawSize.x - 20, drawSize.y - offset.y));
            GUILayout.Label(CSTermManager.GetLabelFromFrameAndLanguage(4535,CSTermManager.currentLanguage, "Session Title"), "header2");
            sessionManager.currentSession.sessionName = GUILayout.TextField(sessionManager.currentSession.sessionName);
            GUILayout.Label(CSTermManager.GetLabelFromFrameAndLanguage(4536,CSTermManager.currentLanguage, "Session Description"), "header2");
            sessionManager.currentSession.sessionDiscription = GUILayout.TextArea(sessionManager.currentSession.sessionDiscription, GUILayout.MinHeight(40));
            GUILayout.Label(CSTermManager.GetLabelFromFrameAndLanguage(4537,CSTermManager.currentLanguage, "Session Tags (comma separated)"), "header2");
            sessionManager.currentSession.tagList = GUILayout.TextField(sessionManager.currentSession.tagList);
			GUILayout.Space(10);

            GUILayout.BeginHorizontal();
            if (PathManager.webPlayer) {
                GUI.enabled = false;
                availableOnWeb = true;
            }
            GUILayout.Space(5);
            // Forced to false every frame after the web-player branch above, so the share branch
            // below always takes the disabled path and isPublic is cleared.
            availableOnWeb = false;//until our store is up and running all sesions will be private local saves
            GUILayout.Space(5);
            if (PathManager.webPlayer) {
                GUI.enabled = true;
            }

            bool shareOnWeb;
            if(availableOnWeb){
                shareOnWeb = sessionManager.currentSession.isPublic;
            }
            else {
                GUI.enabled = false;
                shareOnWeb = false;
            }
            sessionManager.currentSession.isPublic = false;
            GUI.enabled = true;

            GUILayout.FlexibleSpace();
            // "Save a copy" needs both an existing file name and a title.
            if (string.IsNullOrEmpty(sessionManager.currentSession.sessionFilename) || string.IsNullOrEmpty(sessionManager.currentSession.sessionName)) {
                GUI.enabled = false;
            }

            if (GUILayout.Button(CSTermManager.GetLabelFromFrameAndLanguage(4540, CSTermManager.currentLanguage, "Save a copy")))
            {
                // The copy gets a new sync key and an empty file name, so it does not carry the
                // original's sync key or file name.
                sessionManager.currentSession = (CSSession)sessionManager.currentSession.Clone();
                sessionManager.currentSession.syncKey = sessionManager.CreateSyncKey();
                sessionManager.currentSession.sessionFilename = string.Empty;
                DoSave(availableOnWeb);
            }

            // Each enabled flag is reset after its button, so one button's disabled state does not
            // carry over to the next control.
            GUI.enabled = true;           
            if (string.IsNullOrEmpty(sessionManager.currentSession.sessionName)) {
                GUI.enabled = false;
            }

            // special case for users updating their own CSX file
            if (GUI.enabled && !string.IsNullOrEmpty(sessionManager.currentSession.sessionFilename) && sessionManager.webSessionDir != null) {
                WebSessionFile wsf = sessionManager.webSessionDir.Read(sessionManager.currentSession.sessionFilename);
                if (wsf != null && wsf.CSContentView != null && wsf.CSContentView.iscsx)
                {
                    GUI.enabled = false;
                }
            }

			if (GUILayout.Button(CSTermManager.GetLabelFromFrameAndLanguage(4541, CSTermManager.currentLanguage, "Save"), GUILayout.Width(85)))
			{
				DoSave(availableOnWeb);				
			}
            GUI.enabled = true;

            GUILayout.EndHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.EndArea();
        }
	}

    /// <summary>
    /// An exception from SaveSession is caught and shown in place of the spinner, since isSaving
    /// stays true. Only local saves start the timed close; web saves wait for the update events.
    /// </summary>
    private void DoSave(bool availableOnWeb) 
    {
        try
        {
            isSaving = true;
            errorMessage = string.Empty;
            sessionManager.SaveSession(availableOnWeb);
            if(!PathManager.webPlayer && !availableOnWeb) {
			    StartCoroutine(WaitAndClose());
            }
        }
        catch(Exception e)
        {
            errorMessage = e.Message;
        }
    }

	/// <summary>
	/// Closes the panel one second after a local save, then clears isSaving one second later, so
	/// the next opening shows the form and not the spinner.
	/// </summary>
	private IEnumerator WaitAndClose()
	{
        yield return new WaitForSeconds(1);
        sessionManagerGUI.HideSessionManager();
        yield return new WaitForSeconds(1);
        isSaving = false;
	}

    private void OnUpdateWebSessionCompleted(string filename)
    {
        isSaving = false;
        sessionManagerGUI.HideSessionManager();
    }

    /// <summary>
    /// Matching is case-insensitive, and known server replies are replaced by short user messages.
    /// isSaving stays true, so the message shows where the spinner was.
    /// </summary>
    private void OnUpdateWebSessionFailed(string filename, string message)
    {
        errorMessage = message;
        message = message.ToLower();
        if (message.Contains("bad request")) {
            errorMessage = "Your security credentials have expired.";
        }
        else if (message.Contains("unauthorized")) {
            errorMessage = "Please login";
        }
    }
}
