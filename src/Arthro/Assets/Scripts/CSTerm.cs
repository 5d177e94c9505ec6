/*
 * Holds a term's labels by language. GetTerm returns the label of the first translation whose
 * language matches exactly, case included, and defaultLabel when none does. GetCurrentTerm asks
 * the same for CSTermManager.currentLanguage.
 */
using System.Collections.Generic;

public class CSTerm
{
	public class Translation
	{
		public string language = string.Empty;
		public string label = string.Empty;
	}

	public int frame;
	public string defaultLabel = string.Empty;
	public List<Translation> translations = new List<Translation>();

	public string GetTerm(string language)
	{
		foreach (Translation t in translations)
			if (t.language == language)
				return t.label;
		return defaultLabel;
	}

	public string GetCurrentTerm()
	{
		return GetTerm(CSTermManager.currentLanguage);
	}
}
