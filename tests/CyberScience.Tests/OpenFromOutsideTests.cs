/*
 * Checks the ways a session or model reaches the program from outside its own windows: a session
 * path handed to SessionManager, the Safari entry with model and data URLs, a web player page
 * whose query names a session URL, and a separate player process given command-line arguments.
 * Each in-process test starts a fresh scene through TestWorld, advances time with "wait" commands,
 * then checks the log, the drawn GUI, the camera or the loaded model. WriteSession builds the
 * three-slide session file that most of these paths open.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;
using static TestWorld;

public class OpenFromOutsideTests
{
	/// <summary>
	/// Looked up on every access, so it finds the SessionManager of whichever scene TestWorld built
	/// last.
	/// </summary>
	static SessionManager Manager { get { return UnityEngine.Object.FindObjectOfType(typeof(SessionManager)) as SessionManager; } }

	static string Url(string file) { return new Uri(Path.Combine(TestWorld.Distribution, file)).AbsoluteUri; }

	/// <summary>
	/// True when a log line at index from or later contains text; callers pass the log count taken
	/// before an action, so only messages written since then count, and a from equal to the count
	/// finds nothing.
	/// </summary>
	static bool Logged(int from, string text)
	{
		for (int i = from; i < LogManager.logItems.Count; i++)
			if (LogManager.logItems[i].Contains(text)) return true;
		return false;
	}

	// a session on the sample with three slides, the camera 11, 12, 13 from the focus
	static string WriteSession(string folder, string file)
	{
		CSSession s = new CSSession();
		s.sessionName = "Slides";
		s.dataFileName = "arm";
		// z runs 11, 12, 13, so the slides put the camera at z = -11, -12 and -13; opening shows
		// -11 and "+slide 3" shows -13, which shows that slides are counted from one.
		for (int z = 11; z <= 13; z++)
		{
			CSPresentationSlide slide = new CSPresentationSlide();
			slide.cameraPosition = new Vector3(0, 0, -z);
			s.presentationSlides.Add(slide);
		}
		// The folder may be a fresh temporary or config path, so it is created before Save writes
		// into it.
		Directory.CreateDirectory(folder);
		s.Save(Path.Combine(folder, file));
		return Path.Combine(folder, file);
	}

	static void Boot(params string[] flags)
	{
		TestWorld.Start("CS_Distribution", flags);
		// Six seconds let startup read or download the manifests before the test acts.
		TestWorld.Run("wait 6");
	}

	[Fact]
	public void SessionFileOpensWithTheLoadingWindowAndAMissingOneOpensNothing()
	{
		Boot();
		int from = LogManager.logItems.Count;
		Manager.OpenSessionFromPath(Path.Combine(TestWorld.home, "nowhere.csSession"));
		TestWorld.Run("wait 3");
		Assert.True(Logged(from, "Could not open session"));
		Assert.Null(Manager.currentSession);
		// An XML root marked xsi:nil holds no session, and the expected log line names the path,
		// as it does for a file that is absent.
		File.WriteAllText(Path.Combine(TestWorld.home, "nil.csSession"), "<CSSession xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:nil='true'/>");
		Manager.OpenSessionFromPath(Path.Combine(TestWorld.home, "nil.csSession"));
		// No wait comes before this check, so the failure must be logged during the
		// OpenSessionFromPath call itself.
		Assert.True(Logged(from, "Could not open session " + Path.Combine(TestWorld.home, "nil.csSession")));

		Manager.OpenSessionFromPath(WriteSession(Path.Combine(TestWorld.home, "folder"), "x.csSession"));
		(UnityEngine.Object.FindObjectOfType(typeof(DrawSessionManager)) as DrawSessionManager).ShowLoadSessionGUI();
		TestWorld.Run("wait 1");
		Assert.True(Drawn("Loading"));
		TestWorld.Run("wait 5");
		Assert.Equal("Slides", Manager.currentSession.sessionName);
		Assert.Equal(new Vector3(0, 0, -11), MainCamera.main.transform.localPosition);
	}

	[Fact]
	public void SafariOpensTheModelAndDataFromTheirUrls()
	{
		Boot();
		// Arguments are the model URL, the data URL, an empty string, the model name and the
		// quality; the arm model loads with four children.
		Manager.OpenForSafari(Url("cs_models/arm.csModel"), Url("cs_data/arm.csData"), string.Empty, "arm", "high");
		TestWorld.Run("wait 1");
		Assert.True(Drawn("Loading"));
		TestWorld.Run("wait 5");
		Assert.Equal(4, CSModelManager.children.Count);
		Assert.Equal("arm", CSDataManager.currentDataName);
	}

	// the web page stand-in answers GetURLInfo with "?<escaped url>", as the player's -search does
	static void WebPage(string url)
	{
		TestWorld.Start("CS_Distribution", "-webplayer");
		// Whenever the program calls out to the page, the reply goes to the object named Main;
		// "wait 12" leaves time for the reply, the download and the open.
		EngineHost.externalCall = delegate(string function)
		{
			foreach (GameObject go in EngineHost.AllGameObjects())
				if (go.name == "Main") go.SendMessage("SearchInfoReturned", "?" + Uri.EscapeDataString(url), SendMessageOptions.DontRequireReceiver);
		};
		TestWorld.Run("wait 12");
	}

	[Fact]
	public void WebPageSessionIsDownloadedAndOpenedAndAFailingUrlIsLogged()
	{
		// A folder named by a new GUID keeps each run's file apart from files written by other
		// runs.
		string file = WriteSession(Path.Combine(Path.GetTempPath(), "cs3d-tests", Guid.NewGuid().ToString("N")), "web.csSession");
		WebPage(new Uri(file).AbsoluteUri);
		Assert.Equal("Slides", Manager.currentSession.sessionName);
		Assert.Equal(3, (UnityEngine.Object.FindObjectOfType(typeof(PresentationMananger)) as PresentationMananger).slides.Count);

		// A URL with no file behind it must open the log, lock it, and leave no current session.
		WebPage(Url("missing.csSession"));
		Assert.True(Logged(0, "Web Session File Download Failed"));
		Assert.True(LogManager.showLog && LogManager.lockLog);
		Assert.Null(Manager.currentSession);
	}

	// the player with program arguments, as `dotnet run --project example/Player -- ARGS` starts it
	static string Play(string home, string commands, params string[] args)
	{
		// Runs the assembly that holds Scenes as its own dotnet process with a private HOME and
		// the sample distribution as its server; the commands go to standard input, which is then
		// closed, and the output is read to its end before WaitForExit so a full output pipe
		// cannot block the child.
		ProcessStartInfo start = new ProcessStartInfo("dotnet");
		start.ArgumentList.Add(typeof(Scenes).Assembly.Location);
		foreach (string a in args) start.ArgumentList.Add(a);
		start.Environment["HOME"] = home;
		start.Environment["CS_DISTRIBUTION_URL"] = new Uri(TestWorld.Distribution).AbsoluteUri;
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		Process p = Process.Start(start);
		p.StandardInput.Write(commands);
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		return output;
	}

	[Fact]
	public void ArgumentsCountSlidesFromOneAndASafariFileOpensItsUrls()
	{
		string home = Path.Combine(Path.GetTempPath(), "cs3d-tests", Guid.NewGuid().ToString("N"));
		// With HOME set to home, this is the sessions folder the player searches for the name
		// given after "+session".
		WriteSession(Path.Combine(home, ".config", "CyberScience", "Sessions"), "Slides.csSession");
		string output = Play(home, "wait 8\nscene\n", "+session", "Slides.csSession", "+slide", "3");
		Assert.Contains("Focus/Main Camera pos=(0, 0, -13)", output);

		string cs3d4 = Path.Combine(home, "arm.cs3d4");
		// The file holds key=value lines, with a blank line among them, and the "?v=2" query on
		// model_url must appear unchanged in the "Opening model" message.
		File.WriteAllText(cs3d4, "model_url=" + Url("cs_models/arm.csModel") + "?v=2\n\ndata_url=" + Url("cs_data/arm.csData") + "\nmodel_guid=arm\nquality=high\n");
		output = Play(home, "wait 10\n", cs3d4);
		Assert.Contains("Opening model " + Url("cs_models/arm.csModel") + "?v=2 with data " + Url("cs_data/arm.csData"), output);
		Assert.Contains("arm loaded with 4 objects", output);

		// A path with no file behind it is logged as an error, and no model is opened.
		output = Play(home, "wait 10\n", Path.Combine(home, "missing.cs3d4"));
		Assert.Contains("Error [StatupSequence/Args] Could not find file", output);
		Assert.DoesNotContain("Opening model", output);
	}
}
