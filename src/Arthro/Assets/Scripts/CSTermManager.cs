/*
 * Keeps the term list read through an XmlListFile, indexed by frame number, and answers label
 * lookups for a frame and language; each successful read replaces the whole index through Index.
 */
using System.Collections;
using System.Collections.Generic;

public class CSTermManager
{
	public static string currentLanguage = "English";
	static Dictionary<int, CSTerm> terms = new Dictionary<int, CSTerm>();
	static XmlListFile<CSTerm> termList = new XmlListFile<CSTerm>("term list", "termList.xml", Index);

	public static bool termListIsReady { get { return termList.isReady; } }
	public static float downloadProgress { get { return termList.progress; } }
	public static string errorMessage { get { return termList.errorMessage; } }

	static void Index(List<CSTerm> list)
	{
		terms.Clear();
		foreach (CSTerm term in list)
			terms[term.frame] = term;
	}

	public static bool GetTermListFromResources() { return termList.FromResources(); }
	public static bool GetTermListFromLocalFile() { return termList.FromLocalFile(); }
	public static IEnumerator GetTermListFromWeb(bool saveLocalCopy) { return termList.FromWeb(saveLocalCopy); }

	public static CSTerm GetTermByFrame(int frame)
	{
		CSTerm term;
		return terms.TryGetValue(frame, out term) ? term : null;
	}

	public static string GetLabelFromFrameAndLanguage(int frame, string language, string fallback)
	{
		CSTerm term = GetTermByFrame(frame);
		// The fallback covers only an unknown frame, and a known frame without that language
		// returns its defaultLabel instead; frame 4552 shows "Login" until a list holding that
		// frame is read.
		return term == null ? fallback : term.GetTerm(language);
	}
}
