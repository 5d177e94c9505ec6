/*
 * Draws a centred sign-in window while enabled and signs the user in through UserAuthorization. A
 * successful Login stores the email and password in a file under the user data folder, hands the
 * user to GlobalVariables through SetUser, and disables the window. CheckForStoredLogin only fills
 * the fields from that file, while CheckAlwaysLogIn signs in from it without showing anything.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class DrawLoginWindow : MonoBehaviour
{
	public GUISkin stdSkin;

	private GlobalVariables globals;
	private string email = string.Empty;
	private string password = string.Empty;
	private string errorText = string.Empty;

	void Awake()
	{
		// SetUser writes to this, so a GlobalVariables must exist when the window wakes.
		globals = FindObjectOfType(typeof(GlobalVariables)) as GlobalVariables;
	}

	void OnGUI()
	{
		GUI.skin = stdSkin;
		GUI.depth = 2;

		// Centred by integer arithmetic: on a 1024x768 screen the window's corner is at (362,
		// 284).
		Rect windowRect = new Rect((Screen.width - 300) / 2, (Screen.height - 200) / 2, 300, 200);
		GUI.Box(windowRect, string.Empty);
		GUI.BeginGroup(windowRect);

		GUI.Label(new Rect(15, 10, 270, 20), "Sign in to Cyber Science");
		GUI.Label(new Rect(15, 35, 270, 20), "Email");
		email = GUI.TextField(new Rect(15, 55, 270, 22), email);
		GUI.Label(new Rect(15, 82, 270, 20), "Password");
		password = GUI.PasswordField(new Rect(15, 102, 270, 22), password, '*');
		if(errorText.Length > 0)
			GUI.Label(new Rect(15, 130, 270, 20), errorText);

		if(GUI.Button(new Rect(15, 160, 130, 25), "Cancel"))
			enabled = false;

		if(GUI.Button(new Rect(155, 160, 130, 25), CSTermManager.GetLabelFromFrameAndLanguage(4552, CSTermManager.currentLanguage, "Login")))
			Login();

		GUI.EndGroup();
		MouseOverGUI.CheckRectangle(windowRect);
	}

	void Login()
	{
		UserAuthorization user = UserAuthorization.SignIn(email, password);
		// A failed sign-in keeps the window open with the error shown and writes no file.
		if(user == null)
		{
			errorText = "Wrong email address or password";
			LogManager.AddWarning("Sign-in failed for " + email, "DrawLoginWindow/Login");
			return;
		}

		// only the user may read the stored login
		File.WriteAllText(LoginPath(), string.Empty);
		// The file is emptied, its mode set, and only then filled, so on Unix the credentials go
		// into a file already limited to its owner.
		if(!System.OperatingSystem.IsWindows())
			File.SetUnixFileMode(LoginPath(), UnixFileMode.UserRead | UnixFileMode.UserWrite);
		// Email goes on the first line and password on the second, the order CheckForStoredLogin
		// and AuthenticateSilently read them in.
		File.WriteAllLines(LoginPath(), new string[] { email, password });
		SetUser(user);
		errorText = string.Empty;
		enabled = false;
	}

	void SetUser(UserAuthorization user)
	{
		globals.userAuthorization = user;
		globals.userIsLoggedIn = user != null;
		// Called after both fields are set, since it reads userIsLoggedIn.
		globals.HandleGUIStates();

		if(user != null)
			LogManager.AddLogItem("Signed in as " + user.GetUser().email, "DrawLoginWindow");
		else
			LogManager.AddWarning("Silent sign-in failed; signed out", "DrawLoginWindow/AuthenticateSilently");
	}

	string LoginPath()
	{
		return PathManager.userApplicationData + PathManager.pathSlash + "login.txt";
	}

	string[] StoredLogin()
	{
		if(!File.Exists(LoginPath()))
			return null;

		return File.ReadAllLines(LoginPath());
	}

	public void CheckForStoredLogin()
	{
		string[] login = StoredLogin();
		if(login == null)
			return;

		// Expects at least two lines, as Login writes them; a shorter file makes this indexing
		// throw.
		email = login[0];
		password = login[1];
	}

	public void CheckAlwaysLogIn()
	{
		if(StoredLogin() != null)
			StartCoroutine(AuthenticateSilently());
	}

	public IEnumerator AuthenticateSilently()
	{
		string[] login = StoredLogin();
		// Signs in synchronously on the coroutine's first step; a file removed since the check
		// signs the user out through SetUser(null).
		SetUser(login == null ? null : UserAuthorization.SignIn(login[0], login[1]));
		yield break;
	}
}
