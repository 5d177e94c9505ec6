/*
 * Holds shared session and license flags. HandleGUIStates pushes the login state to the upper
 * right dock and enables the presenter when the user is logged in or a valid license exists.
 */
using UnityEngine;

public class GlobalVariables : MonoBehaviour
{
	public enum PlayerPlatform { web, web_develop, standalone, standalone_develop, develop }

	public PlayerPlatform platform;
	public bool StartedWithSession;
	public bool validLicenseExists;
	public bool userIsLoggedIn;
	public bool safariUser;
	public UserAuthorization userAuthorization;
	public string licensePass = string.Empty;

	public string GetLicensePass()
	{
		return licensePass;
	}

	public void HandleGUIStates()
	{
		// Both objects must be in the scene, as Scenes puts them on GUI and Main; a missing one
		// makes the calls below throw.
		DrawUpperRightDock dock = FindObjectOfType(typeof(DrawUpperRightDock)) as DrawUpperRightDock;
		PresentationMananger presenter = FindObjectOfType(typeof(PresentationMananger)) as PresentationMananger;
		dock.SetLoginState(userIsLoggedIn);
		presenter.presenterIsEnabled = userIsLoggedIn || validLicenseExists;
	}
}
