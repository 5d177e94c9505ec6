/*
 * Downloads a session from a URL as a coroutine, updating downloadProgress each frame, and
 * deserializes the text into session; at the end sessionIsReady and errorWasThrown are set to
 * opposite values.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public static class WebSession
{
	public static bool sessionIsReady;
	public static bool errorWasThrown;
	public static string errorMessage = string.Empty;
	public static float downloadProgress;
	public static CSSession session;

	public static IEnumerator GetWebSession(string url)
	{
		// Reset first, so callers polling during the download see neither flag set.
		sessionIsReady = false;
		errorWasThrown = false;
		errorMessage = string.Empty;
		session = null;
		WWW www = new WWW(url);
		while(!www.isDone)
		{
			downloadProgress = www.progress;
			yield return null;
		}
		downloadProgress = www.progress;
		if(!string.IsNullOrEmpty(www.error))
			errorMessage = www.error;
		else
		{
			try
			{
				session = CSSession.DeserializeStringToCSSession(www.text);
			}
			catch(IOException e)
			{
				// Only IOException is caught; any other exception from deserializing ends the
				// coroutine before the flags are set.
				errorMessage = e.Message;
			}
		}
		errorWasThrown = session == null;
		sessionIsReady = session != null;
	}
}
