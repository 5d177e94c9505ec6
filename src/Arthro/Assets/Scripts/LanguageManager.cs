/// <summary>
/// Sets the current term language back to defaultLanguage, English unless changed.
/// </summary>
public class LanguageManager
{
	public static string defaultLanguage = "English";

	public static void ResetLanguages()
	{
		CSTermManager.currentLanguage = defaultLanguage;
	}
}
