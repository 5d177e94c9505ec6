/*
 * Drives the session manager through the commands a user would give: pressing controls by their
 * text, clicking coordinates, typing and waiting. The tests cover the dock toggle, a new session
 * from the manifest, saving with a title, description and tags, the naming of copies, the web
 * player's refusal to save, and listing, filtering, opening and deleting saved files. Controls are
 * found in the GUI drawn in the last frame, so each check sees the window as it stands after the
 * preceding wait. Session files are written and read in PathManager.pathToSessions.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static TestWorld;

public class SessionTests
{
	static SessionManager Manager { get { return Object.FindObjectOfType(typeof(SessionManager)) as SessionManager; } }

	static string SessionFile(string name) { return Path.Combine(PathManager.pathToSessions, name); }

	// the n-th drawn control of a kind (TextField, TextArea), clicked and typed into
	static void TypeInto(string kind, int n, string text)
	{
		// Counts matching records in draw order, and n-- == 0 is true on the (n+1)-th match, so n
		// = 1 picks the second TextField; it clicks 3 pixels inside the left edge at mid-height to
		// focus the field, then types, and does nothing if there are too few matches.
		foreach (GUIRecord r in EngineHost.lastFrameGUI)
			if (r.kind == kind && n-- == 0)
			{
				TestWorld.Run("click " + (r.rect.x + 3) + " " + (r.rect.y + r.rect.height / 2), "type " + text);
				return;
			}
	}

	static void Boot()
	{
		TestWorld.Start("CS_Distribution");
		TestWorld.Run("wait 6");
	}

	static void StartArm()
	{
		Boot();
		// Starts a session from the manifest's "The Arm" entry and gives it five seconds to load.
		TestWorld.Run("press New Session", "wait 1", "press The Arm", "wait 5");
	}

	[Fact]
	public void DockButtonOpensTheWindowAndAClickOutsideClosesIt()
	{
		Boot();
		TestWorld.Run("press Session Manager [ ]", "wait 1");
		Assert.NotNull(Control("Open Session"));
		Assert.NotNull(Control("Session Manager [x]"));
		// A click outside the window closes it, and the dock label goes back from "[x]" to "[ ]".
		TestWorld.Run("click 900 650", "wait 1");
		Assert.Null(Control("Open Session"));
		Assert.NotNull(Control("Session Manager [ ]"));
	}

	[Fact]
	public void NewSessionListsTheManifestLoadsTheModelWithProgressAndFilters()
	{
		Boot();
		// After two seconds the load is still in progress, so "Loading" and "Session is loaded"
		// are both drawn; four seconds later "Loading" is gone.
		TestWorld.Run("press New Session", "wait 1", "press The Arm", "wait 2");
		Assert.NotNull(Control("Loading"));
		Assert.NotNull(Control("Session is loaded"));
		TestWorld.Run("wait 4");
		Assert.Null(Control("Loading"));
		Assert.Equal(4, CSModelManager.children.Count);
		Assert.True(CSModelManager.children["ulna"].active);
		Assert.True(Manager.isANewSession);
		Assert.Equal("arm", Manager.currentSession.dataFileName);

		// The search keeps "The Arm" listed for "bones" and drops it once one more letter is
		// typed.
		TestWorld.Run("press New Session", "wait 1", "press Search", "type bones");
		Assert.NotNull(Control("The Arm"));
		TestWorld.Run("type x");
		Assert.Null(Control("The Arm"));
	}

	[Fact]
	public void SaveNeedsATitleWritesANamedFileAndACopyNeverOverwrites()
	{
		StartArm();
		// The ulna is hidden and the focus, which is the camera's parent, is moved before saving,
		// so the file must record both.
		CSModelManager.children["ulna"].active = false;
		MainCamera.main.transform.parent.position = new Vector3(1, 2, 3);
		TestWorld.Run("press Session Manager [ ]", "wait 1", "press Save Session", "wait 1");
		// Both save buttons stay disabled until a title is typed.
		Assert.False(Control("Save").enabled);
		Assert.False(Control("Save a copy").enabled);

		// The first TextField is the title, the TextArea the description and the second TextField
		// the tags.
		TypeInto("TextField", 0, "My session");
		TypeInto("TextArea", 0, "Bones I hid");
		TypeInto("TextField", 1, "bones, arm");
		TestWorld.Run("press Save", "wait 3");
		Assert.Null(Control("Save"));
		// The file is named after the title plus ".csSession".
		CSSession saved = CSSession.DeserializeStringToCSSession(File.ReadAllText(SessionFile("My session.csSession")));
		Assert.Equal("Bones I hid", saved.sessionDiscription);
		Assert.Equal("bones, arm", saved.tagList);
		Assert.Equal(new Vector3(1, 2, 3), saved.focusPosition);
		Assert.False(saved.objectStates.Find(delegate(CSObjectState s) { return s.objectName == "ulna"; }).active);

		// Saving a copy under the same title writes "My session 2.csSession" with a new syncKey,
		// and the first file keeps its syncKey.
		TestWorld.Run("press Session Manager [ ]", "wait 1", "press Save Session", "wait 1", "press Save a copy", "wait 3");
		CSSession copy = CSSession.DeserializeStringToCSSession(File.ReadAllText(SessionFile("My session 2.csSession")));
		Assert.Equal("My session", copy.sessionName);
		Assert.NotEqual(saved.syncKey, copy.syncKey);
		Assert.Equal(saved.syncKey, CSSession.DeserializeStringToCSSession(File.ReadAllText(SessionFile("My session.csSession"))).syncKey);

		// A plain file put in place of the sessions folder makes the next save fail; the label
		// shown names "My session 2.csSession", so the save goes to the copy's file name, and the
		// file is removed afterwards.
		Directory.Delete(PathManager.pathToSessions, true);
		File.WriteAllText(PathManager.pathToSessions, "not a folder");
		TestWorld.Run("press Session Manager [ ]", "wait 1", "press Save Session", "wait 1", "press Save", "wait 1");
		Assert.Contains(EngineHost.lastFrameGUI, delegate(GUIRecord r) { return r.kind == "Label" && r.text.Contains("My session 2.csSession"); });
		File.Delete(PathManager.pathToSessions);
	}

	[Fact]
	public void InTheWebPlayerSaveShowsTheErrorAndWritesNoFile()
	{
		TestWorld.Start("CS_Distribution", "-webplayer");
		TestWorld.Run("wait 10");
		// The web player asks for a login before a session can be started.
		TypeInto("TextField", 0, "ann@example.org");
		TypeInto("PasswordField", 0, "secret");
		TestWorld.Run("press Login", "frames 1", "press New Session", "wait 1", "press The Arm", "wait 5",
			"press Session Manager [ ]", "wait 1", "press Save Session", "wait 1");
		TypeInto("TextField", 0, "Web one");
		TestWorld.Run("press Save", "wait 3");
		Assert.NotNull(Control("The web session store is not available"));
		Assert.False(File.Exists(PathManager.pathToSessions + PathManager.pathSlash + "Web one.csSession"));
	}

	/// <summary>
	/// Writes a session with the camera at z = -20, the ulna hidden and the hand_bones part at (5,
	/// -3, 0), which the open test later expects to see applied.
	/// </summary>
	static void Write(string file, string title, string tags)
	{
		CSSession s = new CSSession();
		s.sessionName = title;
		s.tagList = tags;
		s.dataFileName = "arm";
		s.cameraPosition = new Vector3(0, 0, -20);
		CSObjectState ulna = new CSObjectState();
		ulna.objectName = "ulna";
		ulna.position = new Vector3(-0.35f, -1, 0);
		ulna.active = false;
		CSObjectState hand = new CSObjectState();
		hand.objectName = "hand_bones";
		hand.position = new Vector3(5, -3, 0);
		s.objectStates.Add(ulna);
		s.objectStates.Add(hand);
		s.Save(SessionFile(file));
	}

	[Fact]
	public void OpenListsSavedSessionsFiltersOpensThemAndTheBinDeletes()
	{
		Boot();
		Write("Arm.csSession", "My arm", "bones, arm");
		Write("Skull.csSession", "Skull", "head");
		// "lastSession.csSession", the broken XML and the nil file are all left out of the list,
		// and the list still shows the other sessions.
		Write("lastSession.csSession", "Last", "arm");
		File.WriteAllText(SessionFile("damaged.csSession"), "<CSSession><sessionName>Broken</sess");
		File.WriteAllText(SessionFile("empty.csSession"), "<CSSession xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:nil='true' />");
		TestWorld.Run("press Session Manager [ ]", "wait 1", "press Open Session", "wait 2");
		Assert.NotNull(Control("My arm"));
		Assert.NotNull(Control("Skull"));
		Assert.Null(Control("Last"));
		Assert.Null(Control("Broken"));

		// Skull's title and tags do not contain "arm", so the filter drops it.
		TestWorld.Run("press Search", "type arm");
		Assert.Null(Control("Skull"));
		TestWorld.Run("press My arm", "wait 6");
		Assert.Equal(new Vector3(0, 0, -20), MainCamera.main.transform.localPosition);
		Assert.False(CSModelManager.children["ulna"].active);
		Assert.Equal(new Vector3(5, -3, 0), CSModelManager.children["hand_bones"].transform.position);
		// sessionFilename holds the file name, not the session's title.
		Assert.Equal("Arm.csSession", Manager.currentSession.sessionFilename);

		TestWorld.Run("press Session Manager [ ]", "wait 1", "press Open Session", "wait 2");
		GUIRecord skull = Control("Skull");
		// The click at x = 790 on Skull's row, 9 pixels below its top, asks for confirmation, and
		// deleting removes the file and only that row.
		TestWorld.Run("click 790 " + (skull.rect.y + 9));
		Assert.NotNull(Control("Are you sure you want to delete this session?"));
		TestWorld.Run("press Delete Session", "wait 1");
		Assert.False(File.Exists(SessionFile("Skull.csSession")));
		Assert.Null(Control("Skull"));
		Assert.NotNull(Control("My arm"));
	}
}
