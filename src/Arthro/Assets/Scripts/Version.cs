/*
 * Builds the installer's download URL and local save path for the running platform. Only the
 * Windows and macOS players have an installer name; on other platforms, or when the base URL or
 * folder is empty, both methods return an empty string.
 */
using UnityEngine;

public class Version
{
	public static bool alphaBuild = false;

	public static bool IsAlpha()
	{
		return alphaBuild;
	}

	static string InstallerName()
	{
		if (Application.platform == RuntimePlatform.WindowsPlayer)
			return "CyberScience3DSetup.exe";
		if (Application.platform == RuntimePlatform.OSXPlayer)
			return "CyberScience3D.dmg";
		return string.Empty;
	}

	public static string GetInstallerUrl()
	{
		if (InstallerName() == string.Empty || PathManager.distributionURL == string.Empty)
			return string.Empty;
		// distributionURL carries no trailing slash, so the separator is added here.
		return PathManager.distributionURL + "/cs_installers/" + InstallerName();
	}

	public static string GetLocalInstallerPath()
	{
		if (InstallerName() == string.Empty || PathManager.userApplicationData == string.Empty)
			return string.Empty;
		return PathManager.userApplicationData + PathManager.pathSlash + InstallerName();
	}
}
