/*
 * Builds and draws the "Open Session" panel, where the user browses saved sessions, searches them,
 * opens one, shares a link or deletes it. PopulateSessionList, or its coroutine form
 * PopulateSessionList_Smooth, fills availableSesssions with ListItem rows from local .csSession
 * files and from the session manager's web directory, then tells OpenSessionData to rebuild its
 * lists. Each frame, OpenSessionGUIContent draws only the items that OpenSessionData currently
 * lists for display. Clicking the trash icon sets lastPickedItem and focusDialog, and the
 * confirmation or error dialog is then drawn over the list. Web deletes finish asynchronously
 * through the directory's events, which refill the list or switch to the error dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class OpenSessionGUI : MonoBehaviour {
    /// <summary>
    /// Which modal dialog is drawn over the list; only delete and error have drawing code, and any
    /// other value draws nothing.
    /// </summary>
    private enum FocusedDialogShown { delete, share, import, error, none };
	
	public GUISkin skin;
	public Texture2D openSessionIcon;
	public Texture2D thumbBG, thumbUnderlay, thumbOverlay, iconDisk, iconWWW;
	public Vector2 offset = new Vector2(0, 0);
	public Vector2 size = new Vector2(0, 0);
    /// <summary>
    /// Keys come from ListItem.GetKey, so iteration follows the title text, and a random suffix
    /// keeps two sessions with the same title from colliding.
    /// </summary>
    public SortedList<string,ListItem> availableSesssions = new SortedList<string,ListItem>();
			
	private string errorMessage = string.Empty;
	private SessionManager sessionManager;
	private DrawSessionManager sessionManagerGUI;
    private DrawCreateLink createLinkGUI;
    private GlobalVariables globals;
    private OpenSessionData openSessionData;
	private Vector2 scrollPos = Vector2.zero;
    /// <summary>
    /// Height of the scroll view's content, rewritten each frame with the final row position so the
    /// next frame can scroll exactly as far as the rows reach.
    /// </summary>
    private float listHeight = 800;
    private bool eventsAttached;
    private bool listIsPopulated = false;
    private FocusedDialogShown focusDialog = FocusedDialogShown.none;
    private float spinnerValue = 0;
    private bool csxItems = false;
    private bool localItems = true;
    private bool webItems = true;
    private string searchString = string.Empty;
    private ListItem lastPickedItem;
    /// <summary>
    /// Vertical anchor for the delete and error dialogs, taken from the mouse position when the
    /// trash icon was clicked.
    /// </summary>
    private float lastPickedItemYPos;
	
	void Awake() {
        sessionManager = FindObjectOfType(typeof(SessionManager)) as SessionManager;
		sessionManagerGUI = GetComponent<DrawSessionManager>();
        createLinkGUI = GetComponent<DrawCreateLink>();
        globals = FindObjectOfType(typeof(GlobalVariables)) as GlobalVariables;
        openSessionData = FindObjectOfType(typeof(OpenSessionData)) as OpenSessionData;
        listHeight = 800.0f;
    }

    /// <summary>
    /// Unsubscribing clears eventsAttached so that the next OnEnable, or the retry in Update,
    /// subscribes again.
    /// </summary>
    void OnDisable() {
        if(sessionManager != null && sessionManager.webSessionDir != null) {
            sessionManager.webSessionDir.OnDeleteSessionCompleted -= new WebSessionDirectory.DeleteSessionCompletedEvent(this.OnDeleteWebSessionCompleted);
            sessionManager.webSessionDir.OnDeleteSessionFailed -= new WebSessionDirectory.DeleteSessionFailedEvent(this.OnDeleteWebSessionFailed);
            eventsAttached = false;
        }
    }

    /// <summary>
    /// The web directory may not exist yet when the component is enabled; eventsAttached then stays
    /// false and Update keeps retrying.
    /// </summary>
    void OnEnable() {
        if(sessionManager != null && sessionManager.webSessionDir != null) {
            sessionManager.webSessionDir.OnDeleteSessionCompleted += new WebSessionDirectory.DeleteSessionCompletedEvent(this.OnDeleteWebSessionCompleted);
            sessionManager.webSessionDir.OnDeleteSessionFailed += new WebSessionDirectory.DeleteSessionFailedEvent(this.OnDeleteWebSessionFailed);
            eventsAttached = true;
        }
    }

    /// <summary>
    /// Subscribes once the session manager's web directory appears, so delete results are never
    /// missed after a late start.
    /// </summary>
    void Update() {
        if(!eventsAttached) OnEnable();
    }

    /// <summary>
    /// Rebuilds the whole list in one frame; also called after a local delete and after web delete
    /// results, so the view reflects the current files.
    /// </summary>
    public void PopulateSessionList()
	{
		availableSesssions.Clear();
        searchString = string.Empty;

        if(!PathManager.webPlayer)
        {
		    // lets get all of our available sessions
            string[] savedSessions = Directory.GetFiles(PathManager.pathToSessions, "*.csSession");
		
		    // and create displayable list items for them
            foreach (string session in savedSessions)
            {
                // The autosaved last session is kept out of the list.
                if (Path.GetFileNameWithoutExtension(session) != "lastSession")
                {
                    ListItem newItem = ReadSessionInfo_Local(session);
                    if (newItem != null)
                    {
                        newItem.MakeKeywordList();
                        // GetKey makes a new key on every call, so it is called only once per
                        // item, here.
                        availableSesssions.Add(newItem.GetKey(), newItem);
                    }
                }
            }
        }
        if (sessionManager.webSessionDir != null && sessionManager.webSessionDir.Count > 0) {
            List<WebSessionFile> sessions = sessionManager.webSessionDir.Files;
            foreach (WebSessionFile session in sessions)
            {
                ListItem newItem = ReadSessionInfo_Web(session);
                if (newItem != null)
                {
                    newItem.isLocal = false;
                    // ReadSessionInfo_Web returns null when CSContentView is null, so
                    // CSContentView is non-null whenever this line runs.
                    newItem.isPublic = !session.CSContentView.secure;
                    newItem.content = session.CSContentView;
                    newItem.isCSX = newItem.content != null ? newItem.content.iscsx : false;
                    newItem.MakeKeywordList();
                    availableSesssions.Add(newItem.GetKey(), newItem);
                }
            }
        }
        // Switches OpenSessionGUIContent from the spinner to the list.
        listIsPopulated = true;
        openSessionData.UpdateLists();
	}


    /// <summary>
    /// Same result as PopulateSessionList, but spread over frames: half a second of spinner first,
    /// then one file per frame, so the GUI keeps animating while files are parsed. listIsPopulated
    /// stays false until the end, so a half-built list is never drawn.
    /// </summary>
    public IEnumerator PopulateSessionList_Smooth()
    {
        listIsPopulated = false;
        availableSesssions.Clear();
        searchString = string.Empty;

        yield return new WaitForSeconds(0.5f);

        if (!PathManager.webPlayer)
        {
            // lets get all of our available sessions
            string[] savedSessions = Directory.GetFiles(PathManager.pathToSessions, "*.csSession");

            // and create displayable list items for them
            foreach (string session in savedSessions)
            {
                yield return null;
                if (Path.GetFileNameWithoutExtension(session) != "lastSession")
                {
                    ListItem newItem = ReadSessionInfo_Local(session);
                    if (newItem != null)
                    {
                        newItem.MakeKeywordList();
                        availableSesssions.Add(newItem.GetKey(), newItem);
                    }
                }
            }
        }
        if (sessionManager.webSessionDir != null && sessionManager.webSessionDir.Count > 0)
        {
            List<WebSessionFile> sessions = sessionManager.webSessionDir.Files;
            foreach (WebSessionFile session in sessions)
            {
                yield return null;
                ListItem newItem = ReadSessionInfo_Web(session);
                if (newItem != null)
                {
                    newItem.isLocal = false;
                    newItem.isPublic = !session.CSContentView.secure;
                    newItem.content = session.CSContentView;
                    newItem.isCSX = newItem.content != null ? newItem.content.iscsx : false;
                    newItem.MakeKeywordList();
                    availableSesssions.Add(newItem.GetKey(), newItem);
                }
            }
        }
        listIsPopulated = true;
        openSessionData.UpdateLists();
    }
        
	/// <summary>
	/// Parses one session file into a ListItem. Any read or parse exception is logged and yields
	/// null, so a corrupt file is skipped instead of breaking the whole list.
	/// </summary>
	private ListItem ReadSessionInfo_Local(string sessionFilePath)
	{
		ListItem newItem = null;
		
		try
		{
			using(StreamReader reader = new StreamReader(sessionFilePath))
			{
                CSSession session = CSSession.DeserializeStringToCSSession(reader.ReadToEnd());
				 
				newItem = new ListItem(session.sessionName, session.sessionDiscription, Path.GetFileName(sessionFilePath), session.dataFileName, session.tagList);
                CSData_ManifestItem manifestItem;
				// Without a manifest entry for the data file, the item keeps its transparent
				// default color, empty category and no thumbnail.
				if(DataManifest.dataManifestList.TryGetValue(session.dataFileName, out manifestItem)) {
                    newItem.myColor = manifestItem.GetMyColor();
                    newItem.catagoryName = manifestItem.catagory;
					newItem.myThumb = manifestItem.GetMyThumbnail();
				}
			}
		}
		catch(System.Exception e)
		{
			Debug.Log("Exception caught: " + e.Message);
		}
		
		// Sessions with an empty title are left out of the list.
		if(newItem != null && newItem.title != string.Empty)
			return newItem;
		else
			return null;
	}

    /// <summary>
    /// Turns a web directory entry into a ListItem. Entries without a content view give null.
    /// </summary>
    private ListItem ReadSessionInfo_Web(WebSessionFile sessionFile)
    {
        ListItem newItem = null;

        try
        {
            CSContentView contentview = sessionFile.CSContentView;
            if (contentview != null)
            {
                string filename = contentview.filename;
                // Joins name and extension with exactly one dot: "wave" with "csSession" or with
                // ".csSession" both give "wave.csSession".
                if (!contentview.extension.StartsWith(".")) { filename += "."; }
                filename += contentview.extension;

                newItem = new ListItem(sessionFile.Title, contentview.description, filename, contentview.csmodel);

                CSData_ManifestItem manifestItem;
                // Color, category and thumbnail come from the data manifest for plain sessions and
                // from the CSX manifest for csx entries, both keyed by csmodel.
                if (!contentview.iscsx)
                {
                    if (DataManifest.dataManifestList.TryGetValue(contentview.csmodel, out manifestItem))
                    {
                        newItem.myColor = manifestItem.GetMyColor();
                        newItem.catagoryName = manifestItem.catagory;
                        newItem.myThumb = manifestItem.GetMyThumbnail();
                    }
                }
                else
                {
                    // its a csx
                    if (CSXManifest.CSXManifestList.TryGetValue(contentview.csmodel, out manifestItem))
                    {
                        newItem.myColor = manifestItem.GetMyColor();
                        newItem.catagoryName = manifestItem.catagory;
                        newItem.myThumb = manifestItem.GetMyThumbnail();
                    }
                }                
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("Exception caught: " + e.Message);
        }

        // Unlike the local reader, this also rejects a null title.
        if (newItem != null && !string.IsNullOrEmpty(newItem.title))
            return newItem;
        else
            return null;
    }

    /// <summary>
    /// Draws the panel for the current IMGUI event: title, search box, then either the spinner or
    /// the scrolling list, then any modal dialog on top.
    /// </summary>
    public void OpenSessionGUIContent()
    {
        Vector2 drawSize = new Vector2(600, 600);
        
        GUI.Label(new Rect(0, 5, drawSize.x, 105), new GUIContent(CSTermManager.GetLabelFromFrameAndLanguage(4526, CSTermManager.currentLanguage, "Open Session"), openSessionIcon), "title");

        GUI.SetNextControlName("open_searchbar");
        searchString = GUI.TextArea(new Rect(374, 4, 200, 24), searchString);
        // A TextArea lets Return add a newline; dropping one trailing newline per frame keeps the
        // search text on one line.
        if (searchString.Length > 0 && searchString[searchString.Length - 1] == '\n') {
            searchString = searchString.Substring(0, searchString.Length - 1);//remove the many return!!!!
        }
        string name = GUI.GetNameOfFocusedControl();
        // While the box has focus, the placeholder is cleared and the filter runs every frame, so
        // the results follow each keystroke.
        if (name == "open_searchbar")
        {
            if (searchString == "Search")
            {
                searchString = string.Empty;
            }
            openSessionData.FilterList(searchString);
        }
        else if (GUI.GetNameOfFocusedControl() != "open_searchbar" && searchString.Length == 0)
        {
            searchString = "Search";
        }

        if (!listIsPopulated)
        {
            spinnerValue = CSGUIWidgets.DrawSpinner(new Vector2(224, 117), spinnerValue, CSTermManager.GetLabelFromFrameAndLanguage(4531, CSTermManager.currentLanguage, "Finding sessions..."));
            
        }
        else
        {
            // These flags are reset every frame, so only local items pass the row test below; web
            // and csx items are skipped and take no row.
            localItems = true;
            webItems = false;
            csxItems = false;

            // begin list
            float chance = 20;
            // chance moves the view up and makes it taller by the same 20 pixels: top 139 - 20 =
            // 119, height 600 - 161 + 20 = 459.
            scrollPos = GUI.BeginScrollView(new Rect(0, 139 - chance, drawSize.x - 22, drawSize.y - 161 + chance), scrollPos, new Rect(0, 0, drawSize.x - 48, listHeight));

            float yPos = 7;
            foreach (string key in availableSesssions.Keys)
            {
                ListItem item = availableSesssions[key];
                if (openSessionData.sessionsListToDisplay.Contains(item))
                {

                    // The row the open dialog refers to is not drawn, but its 111 pixels are still
                    // reserved, so the rows below do not shift under the dialog.
                    if (focusDialog == FocusedDialogShown.none || lastPickedItem != item)
                    {
                        if (item.isLocal && localItems || !item.isLocal && !item.isCSX && webItems || !item.isLocal && item.isCSX && csxItems)
                        {
                            Color oldColor = GUI.color;
                            Rect basicButtonRect = new Rect(1, yPos, drawSize.x - 36, 110);
                            Rect createLinkRect = new Rect(basicButtonRect.width - 25, yPos + 30, 20, 20);
                            Rect deleteRect = new Rect(createLinkRect.x, yPos + 5, 19, 24);

                            GUI.Box(basicButtonRect, string.Empty, "BlackButtonBG");

                            // The small icon buttons are drawn before the full-row button that
                            // covers them, so a click on an icon is handled by the icon rather
                            // than also opening the session.
                            if (item.isPublic && item.content != null && GUI.Button(createLinkRect, string.Empty, "CreateLink"))
                            {
                                lastPickedItem = item;
                                Vector2 drawPos = Utilities.MouseInGUICoordinates();
                                if (createLinkGUI != null)
                                {
                                    createLinkGUI.ShowCreateLinkGUI(item.content, drawPos);
                                }
                            }
                            if (!item.isCSX && GUI.Button(deleteRect, string.Empty, "Trashcan"))
                            {
                                lastPickedItem = item;
                                Vector2 drawPos = Utilities.MouseInGUICoordinates();
                                // Example: a mouse y of 300 gives 300 - 110 - 24 = 166, so the
                                // delete dialog is drawn at y 236 and the error dialog at 150.
                                lastPickedItemYPos = drawPos.y - basicButtonRect.height - deleteRect.height;
                                focusDialog = FocusedDialogShown.delete;
                            }
                            if (GUI.Button(basicButtonRect, string.Empty, "BlackButtonStroke"))
                            {
                                sessionManager.isANewSession = false;
                                sessionManagerGUI.ShowLoadSessionGUI();
                                // The load screen is shown before the open call, so it is already
                                // up while the session loads.
                                sessionManager.OpenSession(item.filename, item.isLocal);
                            }
                            Rect drawThumbRect = new Rect(5, yPos + 5, 100, 100);
                            Color drawColor = item.myColor;
                            // The item's tint is used at the GUI's current alpha, so a faded panel
                            // also fades the thumbnail background; the old color is restored right
                            // after.
                            drawColor.a = oldColor.a;
                            GUI.color = drawColor;
                            GUI.DrawTexture(drawThumbRect, thumbBG);
                            GUI.color = oldColor;
                            GUI.DrawTexture(drawThumbRect, thumbUnderlay);

                            if (item.myThumb != null)
                                GUI.DrawTexture(drawThumbRect, item.myThumb);
                            GUI.DrawTexture(drawThumbRect, thumbOverlay);

                            //title, discription,  info about CSX etc
                            Rect iconDrawRect = new Rect(basicButtonRect.x + 10, yPos + 12, 32, 32);

                            if (item.isLocal) GUI.Label(iconDrawRect, iconDisk);
                            else GUI.Label(iconDrawRect, iconWWW);

                            GUI.Label(new Rect(112, yPos + 8, basicButtonRect.width - 112, 20), item.title, "header1");
                            GUI.Label(new Rect(112, yPos + 43, basicButtonRect.width - 112, 72), item.discription);
                            if (item.tags.Length > 0) GUI.Label(new Rect(112, yPos + 83, basicButtonRect.width - 112, 20), "Tags: " + item.tags);

                            // Each row is 110 pixels tall with a 1-pixel gap, starting at y 7;
                            // three rows leave yPos, and so listHeight, at 7 + 3 * 111 = 340.
                            yPos += 111;
                        }
                    }
                    else
                    {
                        yPos += 111;
                    }
                }
            }

            listHeight = yPos;
            GUI.EndScrollView();
        }
        GUI.color = Color.white;

        // Dialogs are drawn after the list so they sit on top of it, and outside the scroll view
        // so they do not scroll.
        GUI.enabled = true;
        switch (focusDialog)
        {
            case FocusedDialogShown.delete:
                FocusDialog_Delete();
                break;
            case FocusedDialogShown.error:
                FocusDialog_Error();
                break;
            default:
                break;
        }
	}

    /// <summary>
    /// Delete confirmation for lastPickedItem. Web or non-local items are deleted through the web
    /// directory, whose completion or failure event updates the view later. Local files are deleted
    /// at once and the list is rebuilt here.
    /// </summary>
    private void FocusDialog_Delete()
    {
        GUILayout.BeginArea(new Rect(175, lastPickedItemYPos + 70, 250, 85), string.Empty, "InsetBox");
        GUILayout.Label("Are you sure you want to delete this session?", "Header2");
        GUILayout.BeginHorizontal(GUILayout.Height(25));//buttons
        GUILayout.FlexibleSpace();
        if (GUILayout.Button(CSTermManager.GetLabelFromFrameAndLanguage(4544, CSTermManager.currentLanguage, "Cancel")))
        {
            focusDialog = FocusedDialogShown.none;
        }
        GUILayout.Space(10);
        if (GUILayout.Button("Delete Session"))
        {
            // The dialog closes before the delete runs, so even an exception from the delete
            // leaves it shut.
            focusDialog = FocusedDialogShown.none;
            if (PathManager.webPlayer || !lastPickedItem.isLocal)
            {
                // A web delete is only requested when the directory exists and holds at least one
                // file; otherwise the click just closes the dialog.
                if (sessionManager.webSessionDir != null && sessionManager.webSessionDir.Count > 0) {
                    sessionManager.webSessionDir.Delete(lastPickedItem.filename);
                }
            }
            else
            {
                File.Delete(PathManager.pathToSessions + "/" + lastPickedItem.filename);
                PopulateSessionList();
            }
        }
        GUILayout.EndHorizontal();
        GUILayout.EndArea();//end dialog
    }

    private void FocusDialog_Error()
    {
        float boxWidth = 155;
        float baseWidth = 450;
        float baseHeight = 124;

        // Centred horizontally within the 600-pixel panel: (600 - 450) / 2 = 75.
        GUI.BeginGroup(new Rect(0.5f * (600f - baseWidth), lastPickedItemYPos - 16, baseWidth, baseHeight), string.Empty, "box");
        
        GUI.Label(new Rect(25, 15, 404, 21), "Session cannot be deleted because:", "heading1");
        GUI.Label(new Rect(29, 32, 400, 400), errorMessage);
        Rect boxButtonRect = new Rect((baseWidth * 0.5f) - (boxWidth * 0.5f), 85, boxWidth, 30);
        if (GUI.Button(boxButtonRect, "OK"))
        {
            focusDialog = FocusedDialogShown.none;
            // Closing the error dialog rebuilds the list, so it shows the sessions as they are
            // after the failed delete.
            PopulateSessionList();
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Input.mousePosition counts y up from the bottom of the screen and GUI rects count down from
    /// the top, so y is flipped first: on a 768-pixel screen a mouse y of 100 becomes 668.
    /// </summary>
    public bool MouseOverIconButton(Rect btnRect)
    {
        Vector2 mousePos = new Vector2(Input.mousePosition.x, (Screen.height - Input.mousePosition.y));

        return btnRect.Contains(mousePos);
    }

    private void OnDeleteWebSessionCompleted(string filename)
    {
        PopulateSessionList();
    }

    /// <summary>
    /// The case-sensitive "Bad Request" match is shown as expired credentials; any other server
    /// message is shown as given.
    /// </summary>
    private void OnDeleteWebSessionFailed(string filename, string message)
    {
        errorMessage = message;
        if (errorMessage.Contains("Bad Request")) {
            errorMessage = "Your security credentials have expired.";
        }
        focusDialog = FocusedDialogShown.error;
    }
}

/// <summary>
/// One row of the session list, built from a local session file or a web directory entry, together
/// with the keywords used by the search filter.
/// </summary>
public class ListItem
{
	public string title;
	public string discription;
	public string filename;
    public string dataName;
    public string tags = string.Empty;
    public string catagoryName = string.Empty;
	public Texture2D myThumb;
    public Color myColor = new Color(0, 0, 0, 0);
    public bool isLocal = true;
    public bool isPublic;
    public bool isCSX;
    public CSContentView content;

    private List<string> myKeyWordList = new List<string>();

    public ListItem(string sessionTitle, string sessionDisc, string sessionFilename, string sessionDataName)
    {
        title = sessionTitle;
        discription = sessionDisc;
        filename = sessionFilename;
        dataName = sessionDataName;
    }

    public ListItem(string sessionTitle, string sessionDisc, string sessionFilename, string sessionDataName, string tagsList)
    {
        title = sessionTitle;
        discription = sessionDisc;
        filename = sessionFilename;
        dataName = sessionDataName;
        tags = tagsList;
    }

    /// <summary>
    /// Returns a different key on every call because a new GUID is appended, for example "Sine
    /// Curve_&lt;guid&gt;"; a key cannot be rebuilt later to look an item up.
    /// </summary>
    public string GetKey()
    {
        return string.Format("{0}_{1}", title, System.Guid.NewGuid().ToString());
    }

    public string[] GetKeywords()
    {
        return myKeyWordList.ToArray();
    }

    /// <summary>
    /// Rebuilds the keyword list from the title and description, split on spaces, and from the
    /// tags, split on commas. Each word is lower-cased and trimmed, and duplicates, the listed
    /// common words and empty strings are left out. Example: title "The Sine Curve" with tags
    /// "math, Waves" gives sine, curve, math, waves. Must be called after title, description and
    /// tags are set, since it reads them only once.
    /// </summary>
    public void MakeKeywordList()
    {
        List<string> antiWordList = new List<string>();
        antiWordList.Add("and");
        antiWordList.Add("of");
        antiWordList.Add("the");
        antiWordList.Add("is");
        antiWordList.Add("an");
        antiWordList.Add("a");
        antiWordList.Add(string.Empty);

        myKeyWordList.Clear();
        string[] titleWords = this.title.Split(' ');
        foreach (string word in titleWords)
        {
            string checkKeyword = word.ToLower().Trim();
            if (!myKeyWordList.Contains(checkKeyword) && !antiWordList.Contains(checkKeyword))
            {
                myKeyWordList.Add(checkKeyword);
            }
        }
        string[] descriptionWords = this.discription.Split(' ');
        foreach (string word in descriptionWords)
        {
            string checkKeyword = word.ToLower().Trim();
            if (!myKeyWordList.Contains(checkKeyword) && !antiWordList.Contains(checkKeyword))
            {
                myKeyWordList.Add(checkKeyword);
            }
        }

        string[] tagsWords = this.tags.Split(',');
        foreach (string word in tagsWords)
        {
            string checkKeyword = word.ToLower().Trim();
            if (!myKeyWordList.Contains(checkKeyword) && !antiWordList.Contains(checkKeyword))
            {
                myKeyWordList.Add(checkKeyword);
            }
        }
    }

    /// <summary>
    /// Exact, case-sensitive match against the stored lower-case words, so callers must pass a
    /// lower-case keyword.
    /// </summary>
    public bool HadKeyword(string keyword)
    {
        return myKeyWordList.Contains(keyword);
    }
}
