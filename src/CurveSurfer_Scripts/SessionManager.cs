/*
 * Owns the current session and starts content loading for it. A session comes from one of four
 * places: a new session for a data file, a local session file, a web session that turns up in
 * WebSession, or a model and data URL. Each path sets currentSession and isANewSession, then
 * starts a LoadContent coroutine. SaveSession copies the live camera placement and object states
 * into the current session. It then writes the session to the local sessions folder under a unique
 * file name.
 */
using UnityEngine;
using System;
using System.IO;

public class SessionManager : MonoBehaviour
{
	public CSSession currentSession;
	public WebSessionDirectory webSessionDir;
	public bool isANewSession;
	public int slideToRequestOnLoad = -1;

	LoadContent loadContent;
	DrawSessionManager sessionManagerGUI;
	CSSession openedWebSession;

	void Awake()
	{
		loadContent = FindObjectOfType(typeof(LoadContent)) as LoadContent;
		sessionManagerGUI = FindObjectOfType(typeof(DrawSessionManager)) as DrawSessionManager;
		// The web session present at start is recorded, so Update opens only a web session that
		// arrives later.
		openedWebSession = WebSession.session;
	}

	void Update()
	{
		// This compares references. A new session object opens once, and storing it stops it from
		// opening again on the next frame.
		if(WebSession.sessionIsReady && WebSession.session != openedWebSession)
		{
			openedWebSession = WebSession.session;
			LogManager.AddLogItem("Opening web session " + openedWebSession.sessionName, "SessionManager");
			OpenLoadedSession(openedWebSession);
			sessionManagerGUI.ShowLoadSessionGUI();
		}
	}

	public void StartNewSession(string dataName)
	{
		currentSession = new CSSession();
		currentSession.dataFileName = dataName;
		// Each new session gets a fresh GUID as its sync key.
		currentSession.syncKey = CreateSyncKey();
		isANewSession = true;
		StartCoroutine(loadContent.LoadContentFromDatafile(dataName));
	}

	public void OpenSession(string filename, bool isLocal)
	{
		// A non-local session is only logged as an error; nothing loads and the current session
		// stays.
		if(!isLocal)
		{
			LogManager.AddError("The web session store is not available: " + filename, "SessionManager/OpenSession");
			return;
		}
		OpenSessionFromPath(PathManager.pathToSessions + PathManager.pathSlash + filename);
	}

	public void OpenSessionFromPath(string path)
	{
		CSSession session;
		try
		{
			session = CSSession.DeserializeStringToCSSession(File.ReadAllText(path));
			// The file name comes from the path actually read, replacing any stored value, so a
			// later save writes back to the same file.
			session.sessionFilename = Path.GetFileName(path);
		}
		catch(Exception e)
		{
			// Any read or parse failure is logged, and the current session is left unchanged.
			LogManager.AddError("Could not open session " + path + ": " + e.Message, "SessionManager/OpenSessionFromPath");
			return;
		}
		LogManager.AddLogItem("Opening session " + path, "SessionManager/OpenSessionFromPath");
		OpenLoadedSession(session);
	}

	public void OpenForSafari(string modelUrl, string dataUrl, string capUrl, string modelGuid, string quality)
	{
		LogManager.AddLogItem("Opening model " + modelUrl + " with data " + dataUrl, "SessionManager/OpenForSafari");
		currentSession = new CSSession();
		// The model GUID is stored as the session's data file name.
		currentSession.dataFileName = modelGuid;
		currentSession.syncKey = CreateSyncKey();
		isANewSession = true;
		StartCoroutine(loadContent.LoadContentForSafari(modelUrl, dataUrl));
		sessionManagerGUI.ShowLoadSessionGUI();
	}

	void OpenLoadedSession(CSSession session)
	{
		// Loading a saved session clears isANewSession, while both new-session paths set it.
		isANewSession = false;
		currentSession = session;
		StartCoroutine(loadContent.LoadContentFromDatafile(session.dataFileName));
	}

	public void SaveSession(bool availableOnWeb)
	{
		if(PathManager.webPlayer)
			throw new InvalidOperationException("The web session store is not available");
		// This is the same object as currentSession, so the captured state updates the current
		// session in place.
		CSSession session = currentSession;
		Transform mainCamera = MainCamera.main.transform;
		session.cameraPosition = mainCamera.localPosition;
		session.cameraRotation = mainCamera.localRotation;
		session.focusPosition = mainCamera.parent.position;
		session.focusRotation = mainCamera.parent.rotation;
		session.objectStates.Clear();
		// Object states are rebuilt from every loaded model part, replacing the earlier list.
		foreach(GameObject child in CSModelManager.children.Values)
			session.objectStates.Add(new CSObjectState(child));

		// A file name is made only on the first save. Later saves overwrite that same file.
		if(string.IsNullOrEmpty(session.sessionFilename))
		{
			string name = session.sessionName.Trim();
			// Characters that file names do not allow are removed. Then a number from 2 up is
			// added until the name is free: if "Heart.csSession" exists, "Heart 2.csSession" is
			// tried next.
			foreach(char c in Path.GetInvalidFileNameChars()) name = name.Replace(c.ToString(), string.Empty);
			session.sessionFilename = name + ".csSession";
			for(int i = 2; File.Exists(PathManager.pathToSessions + PathManager.pathSlash + session.sessionFilename); i++)
				session.sessionFilename = name + " " + i + ".csSession";
		}
		session.Save(PathManager.pathToSessions + PathManager.pathSlash + session.sessionFilename);
		LogManager.AddLogItem("Session saved as " + session.sessionFilename, "SessionManager/SaveSession");
	}

	public string CreateSyncKey()
	{
		// Guid.ToString gives the 36-character hyphenated form.
		return Guid.NewGuid().ToString();
	}
}
