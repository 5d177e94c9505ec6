/*
 * Runs the application's startup as a coroutine behind a splash screen. It decides which platform
 * variant is running, resolves file paths, loads the data manifest, the model manifest and the
 * term list, looks for a session to open, and finally sets up licence and login state. The
 * platform is decided first because every later step branches on globals.platform. Failing steps
 * set the shared error flag, and Start checks it after path setup and after the session check;
 * when it is set, the splash fades and the log is pinned open instead of startup continuing. A
 * session can come from command-line arguments, or on web from the hosting page's query string,
 * which reaches SearchInfoReturned while CheckForExplicitSessions waits; finding one sets
 * explicitSession, which HandleSecurity later reads.
 */
using UnityEngine;
using System.IO;
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable 0618

public class StartupSequence : MonoBehaviour 
{
	public bool developmentFiles = false;
	public bool developmentWeb = false;
	/// <summary>
	/// Passed to PathManager for the web and standalone path kinds in SetupPaths; the develop path
	/// kind ignores it, and when it is false an informational log line is written.
	/// </summary>
	public bool useCloudfrontForDistrubution =  false;
    public bool setupData = false;
	
	private GlobalVariables globals;
	private Splash splash;
	private DrawSessionManager sessionManagerWindow;
	private SessionManager sessionManager;
	private DrawLoginWindow loginWindow;
	private DrawLog drawLog;
    /// <summary>
    /// True only while CheckForExplicitSessions waits for the web page's reply; SearchInfoReturned
    /// or the three-second timeout clears it and ends the wait loop.
    /// </summary>
    bool waitingForWebpage = false;
    /// <summary>
    /// Query string from the page with '?' removed and URL escapes decoded; empty means no session
    /// was requested.
    /// </summary>
    string urlSession = string.Empty;
    /// <summary>
    /// Set by any startup step that fails; Start checks it after path setup and after the session
    /// check and halts startup when it is true.
    /// </summary>
    bool error = false;
	/// <summary>
	/// Set when the command line or the web page named a session; HandleSecurity reads it to decide
	/// whether to open the login window.
	/// </summary>
	bool explicitSession = false;

    /// <summary>
    /// Looks up the shared scene components by type once; Awake runs before Start, so
    /// StartedWithSession is reset before GetWebSession can set it.
    /// </summary>
    void Awake()
	{
		globals = FindObjectOfType(typeof(GlobalVariables)) as GlobalVariables;
		if(globals != null)
			globals.StartedWithSession = false;
		
		sessionManager = FindObjectOfType(typeof(SessionManager)) as SessionManager;
		sessionManagerWindow = FindObjectOfType(typeof(DrawSessionManager)) as DrawSessionManager;
		loginWindow = FindObjectOfType(typeof(DrawLoginWindow)) as DrawLoginWindow;
		drawLog = FindObjectOfType(typeof(DrawLog)) as DrawLog;
	}

	 /// <summary>
	 /// Each step's splash text is set before the step runs, and the platform block must stay first
	 /// because every later step depends on globals.platform.
	 /// </summary>
	 IEnumerator Start()
	{
		splash = FindObjectOfType(typeof(Splash)) as Splash;
		splash.SetActionString("Starting Cyber Science...");
        // Holds the first splash message for four seconds before any configuration starts.
        yield return new WaitForSeconds(4.0f);

        splash.SetActionString("Configuring application...");

        // Built players pick web or standalone directly; inside the editor the loaded scene name
        // picks a development variant, e.g. running scene CS_Web in the editor gives web_develop,
        // and an unlisted scene name gives develop.
        if(Application.isWebPlayer)
		{
			globals.platform = GlobalVariables.PlayerPlatform.web;
			LogManager.AddLogItem("Setup for Web","StartupSequence/Start");
		}

		else if(!Application.isEditor)
		{
			globals.platform = GlobalVariables.PlayerPlatform.standalone;
			LogManager.AddLogItem("Setup for Standalone","StartupSequence/Start");
		}

		//Dev configurations:
		//================================
		
		else if(Application.loadedLevelName == "CS_Distribution") //Standalone
		{
			LogManager.AddLogItem("Setup for Standalone_Develop","StartupSequence/Start");
			globals.platform = GlobalVariables.PlayerPlatform.standalone_develop;
		}
		
		else if(Application.loadedLevelName == "CS_PreviewModel") //Develop
		{
			LogManager.AddLogItem("Setup for Develop","StartupSequence/Start");
			globals.platform = GlobalVariables.PlayerPlatform.develop;
		}
		
		else if(Application.loadedLevelName == "CS_Web")
		{
			LogManager.AddLogItem("Setup for Web_Develop","StartupSequence/Start");
			globals.platform = GlobalVariables.PlayerPlatform.web_develop;
		}
		
		else //Default to develop
		{
			LogManager.AddLogItem("Setup for Develop","StartupSequence/Start");
			globals.platform = GlobalVariables.PlayerPlatform.develop;
		}


        // Each yield null lets one frame pass, so the splash text just set is drawn before the
        // next synchronous step.
        yield return null;

        splash.SetActionString("Checking paths...");
        SetupPaths();

        yield return null;


        // Path failures are fatal: the splash fades out, the log is shown and locked, and no
        // manifest, session or security step runs.
        if (error)
        {
            StartCoroutine(splash.FadeOut());
            LogManager.showLog = true;
            LogManager.lockLog = true;
            yield break;
        }

        // Holding D at this moment deletes the top-level files in the data and models folders
        // before the manifests are read.
        if (Input.GetKey(KeyCode.D)) //Clear out old data if you hold down the 'D' key
        {
            LogManager.AddWarning("Clearing Data", "StartupSequence/SetupForDistribution");
            splash.SetActionString("Clearing data...");
            ClearExistingData();
            yield return null;
        }

        // These three calls return at once; on web and standalone a missing manifest only starts a
        // download coroutine that Start does not wait for, and only the develop branch sets error.
        GetDataManifest();
        GetModelManifest();
        GetTermList();
     

        // Waits for the session check, which on web can include the whole session download and may
        // set error.
        yield return StartCoroutine(CheckForExplicitSessions());

        if (error)
        {
            StartCoroutine(splash.FadeOut());
            LogManager.showLog = true;
            LogManager.lockLog = true;
            yield break;
        }
        
        splash.SetActionString("Handling security...");
        // Runs only after a session has been looked for, because HandleSecurity reads
        // explicitSession.
        HandleSecurity();

        StartCoroutine(splash.FadeOut());

        // Turned off once startup is done, so from here on the player stops updating while the
        // application lacks focus.
        Application.runInBackground = false;
    }

    /// <summary>
    /// Every variant except web reads command-line arguments synchronously (web_develop included);
    /// only web asks the hosting page for its query string and waits for the reply.
    /// </summary>
    IEnumerator CheckForExplicitSessions()
    {
        if (globals.platform != GlobalVariables.PlayerPlatform.web)
        {
            GetCommandLineArgs();
            yield break;
        }
        else
        {
            waitingForWebpage = true;

            splash.SetActionString("Checking for session...");
            yield return null;

            // Asks the page to run its GetURLInfo function; the wait below ends when
            // SearchInfoReturned is called or after three seconds.
            Application.ExternalCall("GetURLInfo");

            float passedTime = 0;

            // Adds frame time until more than 3.0 seconds have passed; e.g. at 60 frames per
            // second the loop gives up after about 181 frames if the page never answers.
            while (waitingForWebpage)
            {
                passedTime += Time.deltaTime;

                if (passedTime > 3.0f)
                    waitingForWebpage = false;

                yield return null;
            }

            // No reply or an empty query leaves urlSession empty and the app starts without a
            // session; explicitSession is set once the download coroutine finishes, whether it
            // succeeded or set error.
            if (!string.IsNullOrEmpty(urlSession))
            {
                LogManager.AddLogItem("Requesting session: " + urlSession, "CheckForExplicitSessions");
                yield return StartCoroutine(GetWebSession(urlSession));
                explicitSession = true;
            }
        }
    }

    /// <summary>
    /// Web variants try the manifest built into Resources and otherwise start a web download;
    /// standalone variants try Resources, then a local file, then the download; develop reads only
    /// the local file and treats failure as fatal.
    /// </summary>
    void GetModelManifest()
    {
        if (globals.platform == GlobalVariables.PlayerPlatform.web || globals.platform == GlobalVariables.PlayerPlatform.web_develop)
        {
            if (!ModelManifest.GetManifestFromResources())
            {
                StartCoroutine(ModelManifest.GetManifestFromWeb(false));
                return;
            }
        }

        else if (globals.platform == GlobalVariables.PlayerPlatform.standalone || globals.platform == GlobalVariables.PlayerPlatform.standalone_develop)
        {
            // The && short-circuits, so the local file is read only when Resources has no
            // manifest.
            if (!ModelManifest.GetManifestFromResources() && !ModelManifest.GetManifestFromLocalFile())
            {
                LogManager.AddWarning("File is not local. Trying to download", "StartupSequence/GetModelManifest");
                StartCoroutine(ModelManifest.GetManifestFromWeb(true));
                return;
            }
        }
        else
        {
            if (!ModelManifest.GetManifestFromLocalFile())
            {
                LogManager.AddError("Model Manifest Fail: " + ModelManifest.GetErrorMessage(), "StartupSequence/GetModelManifest");
                LogManager.showLog = true;
                error = true;
                return;
            }
        }
    }

    /// <summary>
    /// Same source order as GetModelManifest, applied to the data manifest.
    /// </summary>
    void GetDataManifest()
    {
        if (globals.platform == GlobalVariables.PlayerPlatform.web || globals.platform == GlobalVariables.PlayerPlatform.web_develop)
        {
            if (!DataManifest.GetManifestFromResources())
            {
                StartCoroutine(DataManifest.GetManifestFromWeb(false));
                return;
            }
        }

		else if(globals.platform == GlobalVariables.PlayerPlatform.standalone || globals.platform == GlobalVariables.PlayerPlatform.standalone_develop)
		{
			if (!DataManifest.GetManifestFromResources() && !DataManifest.GetManifestFromLocalFile())
            {
                LogManager.AddWarning("File is not local. Trying to download", "StartupSequence/SetupForDistributiona");
                StartCoroutine(DataManifest.GetManifestFromWeb(true));
                return;
            }		
		}
		else
		{
			if(!DataManifest.GetManifestFromLocalFile()) 
            { 
                LogManager.AddError("Data Manifest Fail: " + DataManifest.GetErrorMessage(),"StartupSequence/GetDataManifest");
				error = true;
				LogManager.showLog = true;
				return;
			}
		}
    }
	

	/// <summary>
	/// Same source order as GetModelManifest, applied to the term list; the develop failure message
	/// comes from CSTermManager.errorMessage.
	/// </summary>
	void GetTermList()
	{	
        if (globals.platform == GlobalVariables.PlayerPlatform.web || globals.platform == GlobalVariables.PlayerPlatform.web_develop)
        {
            if (!CSTermManager.GetTermListFromResources())
            {
                StartCoroutine(CSTermManager.GetTermListFromWeb(false));
                return;
            }
        }

        else if (globals.platform == GlobalVariables.PlayerPlatform.standalone || globals.platform == GlobalVariables.PlayerPlatform.standalone_develop)
        {
            if (!CSTermManager.GetTermListFromResources() && !CSTermManager.GetTermListFromLocalFile())
            {
                LogManager.AddWarning("File is not local. Trying to download", "StartupSequence/GetTermList");
                StartCoroutine(CSTermManager.GetTermListFromWeb(true));
                return;
            }
        }
        else
        {
            if (!CSTermManager.GetTermListFromLocalFile())
            {
                LogManager.AddError("Term List Fail: " + CSTermManager.errorMessage, "StartupSequence/GetTermList");
                error = true;
                LogManager.showLog = true;
                return;
            }
        }
	}

    /// <summary>
    /// Starts the WebSession download and polls its static flags each frame while showing progress
    /// on the splash; the error flag stops the loop and sets error, and success marks the globals
    /// as started with a session.
    /// </summary>
    IEnumerator GetWebSession(string url)
    {
        StartCoroutine(WebSession.GetWebSession(url));

        yield return null;

        while (!WebSession.sessionIsReady)
        {
            if (WebSession.errorWasThrown)
            {
                LogManager.AddError("Web Session File Download Failed: " + WebSession.errorMessage, "StartupSequence/GetWebSession");
                error = true;
                yield break;
            }

            // Progress is a 0 to 1 fraction cut down to a whole percent; e.g. 0.437 becomes 43.7
            // and then 43.
            int progress = (int)(WebSession.downloadProgress * 100.0f);
            splash.SetActionString("Downloading web session file..." + progress.ToString() + "%");
            yield return null;
        }

        // StartedWithSession is set only when a session object actually exists, not merely when
        // the ready flag is true.
        if (WebSession.sessionIsReady && WebSession.session != null && globals != null)
            globals.StartedWithSession = true;

        LogManager.AddLogItem("Web Session downloaded successfully", "StartupSequence/GetWebSession");
    }

    /// <summary>
    /// Picks the PathManager setup that matches the platform; web variants ignore its result, while
    /// a false result for standalone or develop variants sets error with PathManager's message.
    /// </summary>
    void SetupPaths()
	{
		if(!useCloudfrontForDistrubution)
			LogManager.AddLogItem("Not Using Cloudfront","StartupSequence/SetupPaths");
			
		if(globals.platform == GlobalVariables.PlayerPlatform.web || globals.platform == GlobalVariables.PlayerPlatform.web_develop)
        {
            PathManager.GetPaths_Web(useCloudfrontForDistrubution);
			return;
		}

		if(globals.platform == GlobalVariables.PlayerPlatform.standalone || globals.platform == GlobalVariables.PlayerPlatform.standalone_develop )
        {
            if (PathManager.GetPaths_Distribution(useCloudfrontForDistrubution))
            {
                LogManager.AddLogItem("Paths are successful", "StartupSequence/SetupForDistribution");
                return;
            }
            else
            {
                error = true;
                LogManager.AddError("Path Manager Fail: " + PathManager.errorString, "StartupSequence/SetupPaths");
                return;
            }
		}
		else
        {
            if (PathManager.GetPaths_Dev())
            {
                LogManager.AddLogItem("Paths are successful", "StartupSequence/SetupForDistribution");
                return;
            }
            else
            {
                error = true;
                LogManager.AddError("Path Manager Fail: " + PathManager.errorString, "StartupSequence/SetupPaths");
                return;
            }
		}
	}
	
	/// <summary>
	/// Sets licence and login state per platform: develop needs no licence, standalone variants
	/// look for a licence file, and web variants check for a stored login.
	/// </summary>
	void HandleSecurity()
	{
		// Both flags are set before branching, so every branch starts from a licence treated as
		// present and a user treated as logged out.
		globals.validLicenseExists = true;
		globals.userIsLoggedIn = false;
		
		// No security concerns for development mode
		if(globals.platform == GlobalVariables.PlayerPlatform.develop)
		{
			globals.validLicenseExists = true;
			// Always login to stream anyway
            loginWindow.CheckAlwaysLogIn();
		}
		
		// Stupid simple check for valid license file
		else if(globals.platform == GlobalVariables.PlayerPlatform.standalone || globals.platform == GlobalVariables.PlayerPlatform.standalone_develop)
		{
			// The licence file sits in the global application data folder; when the file is
			// missing, reading and the expiry checks are skipped.
			string licensePath = PathManager.globalApplicationData + "/csLicense.lic";
			if(File.Exists(licensePath))
			{
				// Reading uses the password from globals, and because of && validity is checked
				// only after a successful read.
				if(CSLicenseManager.ReadLicenseData(globals.GetLicensePass()) && CSLicenseManager.IsLicenseValid())
				{
					globals.validLicenseExists = true;
					DateTime expireDate = CSLicenseManager.licenseInfo.expireDate;
					DateTime now = DateTime.Now;
					// span.Days counts whole days and drops the rest, so a licence expiring in 9
					// days 23 hours gives 9 and triggers the warning, while 10 days 1 hour gives
					// 10 and only logs.
					TimeSpan span = expireDate - now;
					if(span.Days < 10)
					{
						LogManager.AddWarning("Your license will expire in " + span.Days + " days. Contact sales@vendor.example for an extention","StartupSequence/Security");
						LogManager.showLog = true;
					}
					else
						LogManager.AddLogItem("License will expire in " + span.Days + " days.","StartupSequence/Security");
				}
			}
			
			// License is not installed.
			if(!globals.validLicenseExists) 
			{
				loginWindow.CheckForStoredLogin();
				
				// As long as we're not on Safari and we didn't start the app with a session, fire up the login window
				if(!explicitSession && !globals.safariUser)
					loginWindow.enabled = true;
				
			}
			
			// Always login to stream anyway
			loginWindow.CheckAlwaysLogIn();
		}
		
		else // Web
		{
			loginWindow.CheckForStoredLogin();
			// As long as we didn't start the app with a session, fire up the login window
			if(!explicitSession)
				loginWindow.enabled = true;
		}
		
		// All cases of login handling are done. Now that login state has been determined, pass it to the globals for GUI changes
		globals.HandleGUIStates();
	}
	
	/// <summary>
	/// Receives the page's query string; whether or not it has content, it clears waitingForWebpage
	/// so the wait loop in CheckForExplicitSessions ends at once.
	/// </summary>
	public void SearchInfoReturned(string search)
	{
		if(search.Length == 0) {
            urlSession = string.Empty;
			LogManager.AddLogItem("No Search returned from page. Starting new session","StartupSequence");
		}
		else {
			urlSession = search;
			
            // Removes every '?', not just the first, then decodes URL escapes; e.g. "?lesson%201"
            // becomes "lesson 1".
            urlSession = urlSession.Replace("?",string.Empty);

            if(!String.IsNullOrEmpty(urlSession))
				urlSession = WWW.UnEscapeURL(urlSession);		
			
			LogManager.AddLogItem("Search returned from page: " + urlSession, "StartupSequence");
		}
		
		waitingForWebpage = false;
	}
	
	/// <summary>
	/// Deletes only files directly inside the data and model folders and leaves subfolders alone;
	/// an exception from a missing folder or a locked file is not caught here.
	/// </summary>
	void ClearExistingData() 
	{
		string[] dataFiles = Directory.GetFiles(PathManager.pathToData);
		foreach(string file in dataFiles)
			File.Delete(file);
		
		string[] modelFiles = Directory.GetFiles(PathManager.pathToModels);
		foreach(string file in modelFiles)
		{
			File.Delete(file);
		}
	}
	
	/// <summary>
	/// Scans the process arguments for a session to open or a .cs3d4 file, then opens what it
	/// found; the first entry from Environment.GetCommandLineArgs is the executable path itself.
	/// </summary>
	void GetCommandLineArgs()
	{
		string[] args = Environment.GetCommandLineArgs();
		LogManager.AddLogItem("Number of Args: " + args.Length.ToString(),"StartupSequence/Args");
		
		string session = string.Empty;
		int slideIndex = -1;
		bool fullPath = false;
		string safariSpecialFile = string.Empty; // Since there's going to be some creative sharing going on with Safari, we're basically going to be opening session files that acts like csurl files, too.
		
		for(int i = 0; i < args.Length; i++)
		{
			// Getting rid of whitespace
			args[i] = args[i].ToString().Trim();
		}
		
		for(int i = 0; i < args.Length; i++)
		{	
			
			LogManager.AddLogItem(args[i],"StartupSequence/Args");
			
			// Suffix tests are case-sensitive; e.g. "lesson.csSession" has 16 characters, so
			// Substring(6, 10) yields ".csSession" and the argument is treated as a full path.
			if(args[i].ToString().Length >= 10 && args[i].ToString().Substring(args[i].ToString().Length - 10,10) == ".csSession")
			{
				session = args[i];
				fullPath = true;
			}
			else if(args[i].ToString().Length >= 6 && args[i].ToString().Substring(args[i].ToString().Length - 6,6) == ".cs3d4")
			{
				LogManager.AddLogItem("Safari specific file type found","StartupSequence/Args");
				safariSpecialFile = args[i];
			}
			else if(args[i] == "+session")
			{
				// A "+session" with nothing after it is ignored; otherwise the next argument is
				// consumed as a name relative to the sessions folder, and a later session argument
				// overrides an earlier one.
				if(i < args.Length-1)
				{
					session = args[i+1];
					i++;
					fullPath = false;
				}
			}
			else if(args[i] == "+slide" && i < args.Length-1)
			{
				string slideString = args[i+1];
				i++;
				// A failed parse leaves slideIndex at 0; e.g. "+slide 3" gives 3 and then 2 after
				// the decrement, while "+slide abc" gives 0 and then -1.
				int.TryParse(slideString, out slideIndex);
				LogManager.AddLogItem("Slide to open: " + slideIndex.ToString(),"StartupSequence/Args");
				slideIndex--; //Switch from 1-base indexing to 0. No one should ever give a path to slide 0 (title Slide), so adding one will equal a 1-base index from the user standpoint
			}
		}
		
		bool exit = false;
		// A session argument wins over a .cs3d4 file, which is read only when no session was
		// given.
		if(session != string.Empty)
		{
			explicitSession = true;
			
			// Only indices above zero are passed on, so after the decrement "+slide 1", or no
			// slide argument at all, leaves slideToRequestOnLoad untouched.
			if(slideIndex > 0)
				sessionManager.slideToRequestOnLoad = slideIndex;
			
			// A missing file logs an error and sets exit, which only keeps the load-session window
			// from opening; startup itself continues.
			if(fullPath) 
			{
				if(File.Exists( session ) )
					sessionManager.OpenSessionFromPath(session);
				else
				{
					LogManager.AddError("File doesn't exist: " + session , "StartupSequence/Args") ;
					exit = true;
				}
			}
			else 
			{
				string fullSessionPath = PathManager.pathToSessions + "/" + session;
				if(File.Exists( fullSessionPath ) )
					sessionManager.OpenSessionFromPath(fullSessionPath);
				else
				{
					LogManager.AddError("File doesn't exist: " + fullSessionPath , "StartupSequence/Args") ;
					exit = true;
				}
			}
			
			if (!exit)
			{	
				sessionManagerWindow.enabled = true;
				sessionManagerWindow.ShowLoadSessionGUI();
			}
		}
		
		else if(safariSpecialFile.Length > 0)
		{
			LogManager.AddLogItem("Attempting Safari Special","StartupSequence/Args");
			globals.safariUser = true;
			string model_url = string.Empty, data_url = string.Empty, cap_url = string.Empty, model_guid = string.Empty, quality = string.Empty;
			try
			{
                using (TextReader textReader = File.OpenText(safariSpecialFile))
                {
                    string readline;
				    while((readline = textReader.ReadLine()) != null)
				    {
				    	// Each line splits at its first '=' only, so "model_url=a=b" keeps "a=b"
				    	// as the value; lines without '=' and unknown keys are ignored, and a
				    	// later duplicate key overwrites an earlier one.
				    	string[] separateLine = readline.Split(new char[] { '=' }, 2);
				    	if(separateLine.Length < 2)
				    		continue;
				    	string leftHandSide = separateLine[0], rightHandSide = separateLine[1];
				    	
				    	if(leftHandSide == "model_url")
				    		model_url = rightHandSide;
				    	else if(leftHandSide == "data_url")
				    		data_url = rightHandSide;
				    	else if(leftHandSide == "cap_url")
				    		cap_url = rightHandSide;
				    	else if(leftHandSide == "model_guid")
				    		model_guid = rightHandSide;
				    	else if(leftHandSide == "quality")
				    		quality = rightHandSide;
				    }
                }
			} catch (Exception e) { LogManager.AddError(e.Message,"StatupSequence/Args"); return; }
			
			// Called even when some keys were absent, in which case those arguments stay empty
			// strings; a read error returns earlier and skips this call.
			sessionManager.OpenForSafari(model_url,data_url,cap_url,model_guid,quality);
		}
	}
}
