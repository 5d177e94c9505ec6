/*
 * Drives the CS_Distribution scene through TestWorld's text commands, then checks objects found by
 * type and what EngineHost recorded as drawn in the last frame. The helpers find drawn controls by
 * kind and text, and they measure the dock box by its position. The tests cover these cases: a
 * remembered login, the silent sign-in after a standalone restart and again an hour later, a
 * rejected entry, a failed silent sign-in, and the dock's log, full-screen and quit buttons.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static TestWorld;

public class AccountTests
{
	static GlobalVariables Globals()
	{
		return Object.FindObjectOfType(typeof(GlobalVariables)) as GlobalVariables;
	}

	static DrawLoginWindow LoginWindow()
	{
		return Object.FindObjectOfType(typeof(DrawLoginWindow)) as DrawLoginWindow;
	}

	/// <summary>
	/// Returns the first control of that kind drawn in the last frame, or null when none matches. A
	/// null text matches any text, which is how EnterLogin finds the first TextField and the first
	/// PasswordField.
	/// </summary>
	static GUIRecord Control(string kind, string text)
	{
		return EngineHost.lastFrameGUI.Find(delegate(GUIRecord r) { return r.kind == kind && (text == null || r.text == text); });
	}

	static float DockWidth()
	{
		// The dock is told apart from other boxes by its position: a box drawn at y -8 whose right
		// edge lies 6 past the screen's width.
		return EngineHost.lastFrameGUI.Find(delegate(GUIRecord r) { return r.kind == "Box" && r.rect.y == -8 && r.rect.xMax == Screen.width + 6; }).rect.width;
	}

	static void EnterLogin(string email, string password)
	{
		GUIRecord emailField = Control("TextField", null), passwordField = Control("PasswordField", null);
		// Each field is clicked at its centre before typing, so the typed text goes into that
		// field. The final frames 1 lets the caller's checks see the frame after the Login press.
		TestWorld.Run("click " + emailField.rect.center.x + " " + emailField.rect.center.y, "type " + email,
			"click " + passwordField.rect.center.x + " " + passwordField.rect.center.y, "type " + password, "press Login", "frames 1");
	}

	static void RestartStandalone()
	{
		// Imitates a fresh standalone start. The log is emptied so Logged sees only this run's
		// messages, and the scene is built again without -webplayer. Nothing here deletes
		// login.txt, which the silent sign-in then uses.
		LogManager.logItems.Clear();
		EngineHost.Reset();
		Scenes.Build("CS_Distribution");
		TestWorld.Run("wait 8");
	}

	[Fact]
	public void WebLoginIsRemembered_AStandaloneStartSignsInSilently_AndAgainEveryHour()
	{
		TestWorld.Start("CS_Distribution", "-webplayer");
		TestWorld.Run("wait 10");
		Assert.True(LoginWindow().enabled);
		Assert.Null(Control("Button", "redXIcon"));
		// This is the dock's width while it still shows the Login entry.
		float loginWidth = DockWidth();

		EnterLogin("ann@example.org", "secret");

		Assert.Equal("ann@example.org", Globals().userAuthorization.GetUser().email);
		Assert.True(Globals().userIsLoggedIn);
		Assert.False(LoginWindow().enabled);
		// The dock grows by 7 for each character the email has beyond the word Login. Here that is
		// 15 - 5 = 10 characters, so the new width is loginWidth + 70.
		Assert.Equal(loginWidth + 7 * ("ann@example.org".Length - "Login".Length), DockWidth());
		Assert.StartsWith(TestWorld.home, PathManager.userApplicationData);
		// Only the owner may read and write the stored login; no group or other permission bits
		// are set.
		Assert.Equal(UnixFileMode.UserRead | UnixFileMode.UserWrite, File.GetUnixFileMode(Path.Combine(PathManager.userApplicationData, "login.txt")));

		RestartStandalone();
		Assert.Equal("ann@example.org", Globals().userAuthorization.GetUser().email);
		Assert.True(Logged("Signed in as ann@example.org"));

		LogManager.logItems.Clear();
		// 3601 seconds passes the one-hour mark of 3600, so both the re-authentication message and
		// a new sign-in must be logged.
		TestWorld.Run("wait 3601");
		Assert.True(Logged("It's been an hour; time to re-authenticate"));
		Assert.True(Logged("Signed in as ann@example.org"));
		Assert.True(Globals().userIsLoggedIn);
	}

	[Fact]
	public void AWrongOrEmptyEntryShowsTheErrorAndTheWindowStaysOpen()
	{
		TestWorld.Start("CS_Distribution", "-webplayer");
		TestWorld.Run("wait 10");

		// An empty password brings up the error label, keeps the window open and stores no
		// authorization.
		EnterLogin("ann@example.org", "");
		Assert.NotNull(Control("Label", "Wrong email address or password"));
		Assert.True(LoginWindow().enabled);
		Assert.Null(Globals().userAuthorization);

		// Whatever the extra typing lands in, a submit with both entries empty must still leave
		// userAuthorization null.
		TestWorld.Run("type secret");
		EnterLogin("", "");
		Assert.Null(Globals().userAuthorization);

		Assert.Null(UserAuthorization.SignIn("ann@example", "secret"));
	}

	[Fact]
	public void AFailedSilentSignInSignsTheUserOut()
	{
		TestWorld.Start("CS_Distribution");
		TestWorld.Run("wait 8");
		// The window is enabled by hand and given one frame to draw its fields, because EnterLogin
		// looks for them in the last frame's GUI.
		LoginWindow().enabled = true;
		TestWorld.Run("frames 1");
		EnterLogin("ann@example.org", "secret");
		Assert.True(Globals().userIsLoggedIn);
		float signedInWidth = DockWidth();

		// With the stored login gone, the silent sign-in has nothing to use. One frame later the
		// user must be signed out, and the dock must be narrower again.
		File.Delete(Path.Combine(PathManager.userApplicationData, "login.txt"));
		LoginWindow().StartCoroutine(LoginWindow().AuthenticateSilently());
		TestWorld.Run("frames 1");

		Assert.Null(Globals().userAuthorization);
		Assert.False(Globals().userIsLoggedIn);
		Assert.True(DockWidth() < signedInWidth);
	}

	[Fact]
	public void TheDockTogglesTheLogAndFullScreen_QuitAsksThenEndsTheProgram()
	{
		TestWorld.Start("CS_Distribution");
		TestWorld.Run("wait 8");

		// The toggle's text carries its state, [ ] when off and [x] when on, so each press names
		// the state before the click.
		TestWorld.Run("press greenCheckIcon [ ]");
		Assert.True(LogManager.showLog);
		// While shown, the log draws its newest item as a label.
		Assert.NotNull(Control("Label", LogManager.logItems[LogManager.logItems.Count - 1]));
		TestWorld.Run("press greenCheckIcon [x]");
		Assert.False(LogManager.showLog);

		TestWorld.Run("press maximizeIcon");
		Assert.True(Screen.fullScreen);
		// Escape leaves full screen.
		TestWorld.Run("key Escape");
		Assert.False(Screen.fullScreen);

		// The quit prompt appears one frame after the press, and Cancel removes it without setting
		// quitRequested.
		TestWorld.Run("press redXIcon", "frames 1");
		Assert.NotNull(Control("Label", "Quit Cyber Science?"));
		TestWorld.Run("press Cancel", "frames 1");
		Assert.Null(Control("Label", "Quit Cyber Science?"));
		Assert.False(EngineHost.quitRequested);

		TestWorld.Run("press redXIcon", "frames 1", "press Quit");
		Assert.True(EngineHost.quitRequested);
	}
}
