/*
 * An in-memory list of web session files. It looks files up by file name and deletes them,
 * reporting each delete through events.
 */
using System.Collections.Generic;

#pragma warning disable 0067

public class WebSessionDirectory
{
	public delegate void DeleteSessionCompletedEvent(string filename);
	public delegate void DeleteSessionFailedEvent(string filename, string message);
	public delegate void UpdateSessionCompletedEvent(string filename);
	public delegate void UpdateSessionFailedEvent(string filename, string message);

	public event DeleteSessionCompletedEvent OnDeleteSessionCompleted;
	public event DeleteSessionFailedEvent OnDeleteSessionFailed;
	public event UpdateSessionCompletedEvent OnUpdateSessionCompleted;
	public event UpdateSessionFailedEvent OnUpdateSessionFailed;

	public List<WebSessionFile> Files = new List<WebSessionFile>();

	public int Count
	{
		get { return Files.Count; }
	}

	public WebSessionFile Read(string filename)
	{
		foreach(WebSessionFile file in Files)
			if(file.CSContentView.filename + "." + file.CSContentView.extension.TrimStart('.') == filename) return file;
		return null;
	}

	public void Delete(string filename)
	{
		WebSessionFile file = Read(filename);
		if(file == null)
		{
			// Events fire only when a handler is attached. A missing file raises the failure event
			// with "Not found" and leaves the list unchanged.
			if(OnDeleteSessionFailed != null)
				OnDeleteSessionFailed(filename, "Not found");
			return;
		}
		Files.Remove(file);
		if(OnDeleteSessionCompleted != null)
			OnDeleteSessionCompleted(filename);
	}
}
