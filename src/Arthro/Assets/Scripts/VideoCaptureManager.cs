/*
 * Finds an external screen-recording program at a fixed install location on Windows or macOS
 * players and drives it by launching it as a separate process with command-line arguments to
 * start, stop and play recordings. It can also download that program's installer and open it. The
 * path found by detection is the state the launch methods share, and currentlyRecording reflects
 * only the last successful start or the last stop call, not the program's own state.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using System.IO;

public class VideoCaptureManager : MonoBehaviour 
{
	/// <summary>
	/// Stays empty until a detection method finds the program; on macOS it holds the application
	/// bundle folder rather than an executable file.
	/// </summary>
	private string videoCaptureExePath = string.Empty;
	private bool currentlyRecording = false;
	/// <summary>
	/// Fraction from 0 to 1 of the installer download, updated each frame by
	/// DownloadAndRunVideoCaptureInstaller.
	/// </summary>
	public float installerDownloadProgress = 0.0f;
	
	/// <summary>
	/// An enumeration that represents the 
	/// current state of downloading the installer for the video capture system.
	/// </summary>
	public DownloadState downloadState;
		
	/// <summary>
	/// Only Windows and macOS players run detection; in the editor and on other platforms the path
	/// stays empty.
	/// </summary>
	void Start () 
	{
        if (Application.platform == RuntimePlatform.WindowsPlayer)
			DetectVideoCapture_Windows();
		else if (Application.platform == RuntimePlatform.OSXPlayer)
			DetectVideoCapture_Mac();
	}
	
	public bool DetectVideoCapture_Windows()
	{
		// Looks in the Program Files folder at a fixed relative path; a miss returns false and
		// leaves any earlier path unchanged.
		string path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\NCH Software\\Debut\\debut.exe";
		if(File.Exists(path))
		{
			videoCaptureExePath = path;
			return true;
		}
		return false;
	}
	
	public bool DetectVideoCapture_Mac()
	{
		string path = "/Applications/Debut.app";
		// Uses Directory.Exists because a macOS application bundle is a folder.
		if(Directory.Exists(path))
		{
			videoCaptureExePath = path;
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public string GetVideoCaptureExePath()
	{
		return videoCaptureExePath;
	}
	
	public void checkAndRemoveFullscreen()
	{
		// Switches to windowed mode at the display's current resolution; does nothing when already
		// windowed.
		if(Screen.fullScreen)
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, false);
	}
	
	/// <summary>
	/// Launches a new process with recording arguments; no handle is kept, and currentlyRecording
	/// turns true only when Start did not throw.
	/// </summary>
	public bool StartVideoCapture()
	{
        checkAndRemoveFullscreen();
        
        try
        {
            Process newProc = new Process();
            newProc.StartInfo.FileName = GetVideoCaptureExePath();
            newProc.StartInfo.Arguments = "-device screen -record -ms 100";
            newProc.Start();
        }
        catch (Exception e)
        {
			LogManager.AddError(e.Message,"VideoCaptureManager/StartVideoCapture");
			UnityEngine.Debug.Log("catch");
			return false;
        }
		currentlyRecording = true;
		
		return true;
	}

	public bool LaunchVideoCaptureSoftware()
	{
		checkAndRemoveFullscreen();
        try
        {
            // On platforms other than these two, neither branch runs and the method still returns
            // true.
            if (Application.platform == RuntimePlatform.OSXPlayer)
            {
                // Uses the macOS open command: -a names the application, -n asks for a new
                // instance, and the words after --args go to the launched program.
                Process.Start("open", new string[] { "-a", GetVideoCaptureExePath(), "-n", "--args", "--no-first-run" });
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                Process newProc = new Process();
                newProc.StartInfo.FileName = GetVideoCaptureExePath();
                newProc.Start();
            }
        }
        catch (Exception e)
        {
			LogManager.AddError(e.Message,"VideoCaptureManager/LaunchVideoCapture");
			return false;
        }
		
		return true;
	}	
	
	/// <summary>
	/// Sends the stop argument through another launch of the program; currentlyRecording is cleared
	/// even if that launch throws.
	/// </summary>
	public void StopVideoCapture()
	{
        try
        {
            Process newProc = new Process();
            newProc.StartInfo.FileName = GetVideoCaptureExePath();
            newProc.StartInfo.Arguments = "-stop";
            newProc.Start();
        }
        catch (Exception e)
        {
			LogManager.AddError(e.Message,"VideoCaptureManager/StopVideoCapture");
        }
		
		currentlyRecording = false;
	}
	
	IEnumerator StopAndPlayClip()
	{
		try
		{
			Process newProc = new Process();
			newProc.StartInfo.FileName = GetVideoCaptureExePath();
			newProc.StartInfo.Arguments = "-stop";
			newProc.Start();
		}
		catch (Exception e)
		{
			LogManager.AddError(e.Message,"VideoCaptureManager/StopVideoCapture-stop");
		}
		
		currentlyRecording = false;
		
		// Four frames pass between the stop request and the play request.
		yield return null;
		yield return null;
		yield return null;
		yield return null;

		
		try
		{
			Process newProc = new Process();
			newProc.StartInfo.FileName = GetVideoCaptureExePath();
			newProc.StartInfo.Arguments = "-play";
			newProc.Start();
		}
		catch (Exception e)
		{
			LogManager.AddError(e.Message,"VideoCaptureManager/StopVideoCapture-play");
		}
	}
	
	public void ToggleVideoCapture()
	{
	}
	
	public bool IsCurrentlyRecording()
	{
		return currentlyRecording;
	}
	
	/// <summary>
	/// Chooses a platform-specific installer URL and local path, downloads the file into the user
	/// application data folder and opens it; other platforms leave downloadState unchanged.
	/// </summary>
	public IEnumerator DownloadAndRunVideoCaptureInstaller()
	{	
		string url = string.Empty;
		string localPath = string.Empty;
		
		if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			url = PathManager.distributionURL + "/cs_sims/debutsetup.exe";
			localPath = PathManager.userApplicationData + PathManager.pathSlash + "debutsetup.exe";
		}
		else if(Application.platform == RuntimePlatform.OSXPlayer)
		{
			url = PathManager.distributionURL + "/cs_sims/Debut_i.dmg";
			localPath = PathManager.userApplicationData + PathManager.pathSlash + "Debut_i.dmg";
		}
		else
			yield break;

		
		downloadState = DownloadState.downloading;
	
		LogManager.AddLogItem("Downloading file from:" + url,"VideoCaptureManager/DownloadAndRunVideoCaptureInstaller");
		WWW www;
		www = new WWW(url);
		while (!www.isDone)
		{
			installerDownloadProgress = www.progress;
			yield return null;
		}
		
		if (www.error != null)
		{
			LogManager.AddError("DownloadFile WWW failed: " + www.error,"VideoCaptureManager/DownloadAndRunVideoCaptureInstaller");
			downloadState = DownloadState.error;
			yield break;
		}
		
		try 
		{ 
			// FileMode.Create overwrites an installer left from an earlier run.
			using (FileStream stream = new FileStream(localPath, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				stream.Write(www.bytes, 0, www.bytes.Length);
			}
		}
		catch (Exception)
		{
			LogManager.AddWarning("Could not write bytes locally","VideoCaptureManager/DownloadAndRunVideoCaptureInstaller");
			downloadState = DownloadState.error;
			yield break;
		}

		yield return null;
		
		LogManager.AddLogItem("Seccessfully downloaded file and saved it to: " + localPath, "VideoCaptureManager/DownloadAndRunVideoCaptureInstaller");

		yield return null;
		try
		{
			// Windows runs the downloaded installer directly, while macOS hands the disk image to
			// the open command.
			if(Application.platform == RuntimePlatform.WindowsPlayer)
			{
				Process newProc = new Process();
				newProc.StartInfo.FileName = localPath;
				newProc.Start();
			}
			else
				Process.Start("open", new string[] { localPath });

			// complete means the installer was opened, not that installation finished.
			downloadState = DownloadState.complete;
		}
		catch (Exception e)
		{
			LogManager.AddError(e.Message,"VideoCaptureManager/DownloadAndRunVideoCaptureInstaller");
			downloadState = DownloadState.error;
		}
		
	}
}
