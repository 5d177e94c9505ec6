// Type: UpdateManager
// Purpose: This manager class downloads all data and models that are referenced in the manifests.

using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;


/// <summary>
/// Compares manifest entries against files on disk, downloads the missing ones one after another,
/// and can fetch and launch an installer; callers start these coroutines and read the progress
/// values, the lists and currentUpdateState to drive the interface.
/// </summary>
public class UpdateManager : MonoBehaviour 
{
	/// <summary>
	/// The coroutines move this to showing, message, verifyRestart or error when they finish; Start
	/// sets hidden.
	/// </summary>
	public updateState currentUpdateState;
	
	public string message = string.Empty;
	public List<string> dataOutOfDate = new List<string>();
	public List<string> modelsOutOfDate = new List<string>();
	
	/// <summary>
	/// URLs of downloads that failed in the current batch; cleared at the start of
	/// DownloadAllContent and of DownloadLatestInstaller.
	/// </summary>
	public List<string> filesErroredOut = new List<string>();
	
	private string currentDownloadFilename = string.Empty;
	private float checkingProgress;
	private float currentDownloadProgress;
	private float totalDownloadProgress;
	/// <summary>
	/// Handshake between DownloadFile and the waiting parent loop; set true on success and on
	/// handled failures, but not on cancellation.
	/// </summary>
	bool currentDownloadComplete;
	public bool errorThrown;
	
	/// <summary>
	/// cancelDownloadAll sets cancelDownload; the running DownloadFile clears it and sets
	/// cancelDownloadParents, which the waiting parent loop clears before exiting.
	/// </summary>
	bool cancelDownload, cancelDownloadParents;
    NewSessionData newSessData;

	/// <summary>
	/// True only after DownloadLatestInstaller finished with no failed file; RunInstallerAndClose
	/// does not launch anything otherwise.
	/// </summary>
	bool installerReady;

	public enum updateState {
		hidden,
		checking,
		showing,
		downloadingModels,
		downloadingInstaller,
		verifyRestart,
		message, 
		error
	};
	
    void Awake()
    {
        newSessData = FindObjectOfType(typeof(NewSessionData)) as NewSessionData;
    }

	void Start()
	{
		currentUpdateState = updateState.hidden;
	}

	void Update()
	{

	}

	/// <summary>
	/// A data entry counts as missing when its .csData file is absent, and each model sharing its
	/// modelName is checked separately, so a missing model is listed even when the data file
	/// exists; non-public entries are skipped unless Version.IsAlpha() is true.
	/// </summary>
	public IEnumerator CheckForUpdates()
	{
        errorThrown = false;
		
		yield return null;
		
		dataOutOfDate.Clear();
		modelsOutOfDate.Clear();
		
		int outdatedModels = 0, outdataedDataFiles = 0;
		
		foreach(CSData_ManifestItem data in DataManifest.dataManifestList.Values)
		{
			if(!Version.IsAlpha() && !data.isPublic)
				continue;
			
			string dataPath = PathManager.pathToData + PathManager.pathSlash + data.filename + ".csData";
			
			if(!File.Exists(dataPath))
			{
				outdataedDataFiles ++;
				dataOutOfDate.Add(data.filename);
			}
			
			foreach(CSModel_ManifestItem model in ModelManifest.modelManifestList.Values)
			{
				if(data.modelName == model.modelName)
				{
					string modelPath = PathManager.pathToModels + PathManager.pathSlash + model.filename + ".csModel";
					// The Contains check lists each model once; e.g. two data entries that both
					// use the same missing model add one filename, not two.
					if(!File.Exists(modelPath) && !modelsOutOfDate.Contains(model.filename))
					{
						UnityEngine.Debug.Log(modelPath);
						modelsOutOfDate.Add(model.filename);
						outdatedModels ++;
					}
				}
			}
		}
		
		checkingProgress = 1.0f;
		
		yield return null;
		
		// Only file existence is compared, not versions; showing is set after both lists are
		// filled.
		currentUpdateState = updateState.showing;
	}
	
	public float getCheckingProgress() { return checkingProgress; }
	public float getCurrentDownloadProgress() { return currentDownloadProgress;	}
	public float getTotalDownloadProgress() { return totalDownloadProgress; }
	public string getCurrentDownloadFilename() { return currentDownloadFilename; }
	
	/// <summary>
	/// Only raises a flag: the active download stops on its next frame, while the state shows the
	/// message right away.
	/// </summary>
	public void cancelDownloadAll()
	{
		cancelDownload = true;
		message = "Download canceled";
		currentUpdateState = updateState.message;
	}
	
	public IEnumerator DownloadAllContent()
	{
		filesErroredOut.Clear();
		
		// An empty list only logs a warning; both loops then do nothing and the completion message
		// is still set.
		if(dataOutOfDate.Count +  modelsOutOfDate.Count < 1)
		{
			LogManager.AddWarning("Trying to download content when there's no content available","UpdateManager/DownloadAllContent");
		}
		
		int totalDownloads = 0;
		int completedDownloads = 0;
		
		// All data files together count as one unit of totalDownloads, and each model counts as
		// one unit.
		if(dataOutOfDate.Count > 0)
			totalDownloads ++;
		
		totalDownloads += modelsOutOfDate.Count;		

		int dataDownloadsComplete = 0;
		foreach(string currentDataFile in dataOutOfDate)
		{
			currentDownloadComplete = false;
			StartCoroutine(DownloadFile(PathManager.distributionURL + "/cs_data/" + currentDataFile + ".csData",PathManager.pathToData + PathManager.pathSlash + currentDataFile + ".csData"));
			currentDownloadFilename = currentDataFile + ".csData";
			while(!currentDownloadComplete)
			{
				// Data progress is scaled to that one unit; e.g. 4 data files and 2 models give
				// totalDownloads 3, and with 2 files done and the third half loaded the value is
				// (2 + 0.5) / 4 / 3, about 0.21.
				totalDownloadProgress = (dataDownloadsComplete + currentDownloadProgress) / dataOutOfDate.Count / totalDownloads;
				if(cancelDownloadParents)
				{
					cancelDownloadParents = false;
					yield break;
				}
				yield return null;
			}
			
			dataDownloadsComplete ++;
		}
		
		// Once every data file is done, the single data unit is counted complete before the models
		// begin.
		if(dataOutOfDate.Count > 0)
			completedDownloads ++;
		
		foreach(string currentModelFile in modelsOutOfDate)
		{
			currentDownloadComplete = false;
			StartCoroutine(DownloadFile(PathManager.distributionURL + "/cs_models/" + currentModelFile + ".csModel",PathManager.pathToModels + PathManager.pathSlash + currentModelFile + ".csModel"));
			currentDownloadFilename = currentModelFile + ".csModel";
			while(!currentDownloadComplete)
			{
				totalDownloadProgress = (completedDownloads + currentDownloadProgress) / totalDownloads;
				if(cancelDownloadParents)
				{
					cancelDownloadParents = false;
					yield break;
				}
				yield return null;
			}
			

			
			completedDownloads ++;
		}
		
		currentDownloadFilename = string.Empty;
        // Files that failed are only listed in filesErroredOut; the batch still ends with this
        // completion message.
        message = "The download process is complete";
		currentUpdateState = updateState.message;
		
	}
	
	/// <summary>
	/// Shared by both download paths: it polls the WWW request each frame, then writes its bytes to
	/// localPath, creating or overwriting the file.
	/// </summary>
	private IEnumerator DownloadFile(string url, string localPath)
	{
        errorThrown = false;
		currentDownloadComplete = false;
		LogManager.AddLogItem("Downloading file from:" + url,"UpdateManager/DownloadFile");
		WWW www;
		www = new WWW(url);
		do
		{
			currentDownloadProgress = www.progress;
			if(cancelDownload)
			{
				cancelDownload = false;
				cancelDownloadParents = true;
				yield break;
			}
			yield return null;
		} while (!www.isDone);

        // A failed request records the URL and marks the download complete, so the parent moves on
        // to the next file.
        if (www.error != null)
        {
            LogManager.AddError("DownloadFile WWW failed: " + www.error, "UpdateManager/DownloadFile");
            filesErroredOut.Add(url);
            currentDownloadComplete = true;
            yield break;
        }

        try
        { 
            using (FileStream stream = new FileStream(localPath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
		        stream.Write(www.bytes, 0, www.bytes.Length);
	        }
        } catch (Exception)
        {
            LogManager.AddWarning("Could not write bytes locally","UpdateManager/DownloadFile");
            filesErroredOut.Add(url);
            currentDownloadComplete = true;
            yield break;
        }

        LogManager.AddLogItem("Seccessfully downloaded file and saved it to: " + localPath, "UpdateManager");

        currentDownloadComplete = true;

	}

	public IEnumerator DownloadLatestInstaller()
	{
		installerReady = false;
        errorThrown = false;
		
		yield return null;
		
		string url = Version.GetInstallerUrl();
		string path = Version.GetLocalInstallerPath();
		
		filesErroredOut.Clear();
		
		// An empty installer URL or local path ends in the error state before any download starts.
		if(url == string.Empty)
		{
			LogManager.AddError("The URL of the latest installer was empty","UpdateManager/DownloadLatestInstallerAndUpdate");
            errorThrown = true;
            currentUpdateState = updateState.error;
			yield break;
		}
		
		if(path == string.Empty)
		{
			LogManager.AddError("The local path of the latest installer was empty","UpdateManager/DownloadLatestInstallerAndUpdate");
            errorThrown = true;
            currentUpdateState = updateState.error;
			yield break;
		}
		
		currentDownloadComplete = false;
        StartCoroutine(DownloadFile(url,path));
        while (!currentDownloadComplete)
        {
            if (cancelDownloadParents)
            {
                cancelDownloadParents = false;
                yield break;
            }
            yield return null;
        }

		// filesErroredOut was cleared above, so any entry here belongs to this installer download.
		if(filesErroredOut.Count > 0)
		{
			errorThrown = true;
			currentUpdateState = updateState.error;
			yield break;
		}
	
		installerReady = true;

        currentUpdateState = updateState.verifyRestart;
	}
	
	/// <summary>
	/// Starts the downloaded installer as a separate process and quits after one more frame if
	/// Process.Start reports that a process started.
	/// </summary>
	public IEnumerator RunInstallerAndClose()
	{
		bool processStarted = false;
		
		yield return null;
		
		if(installerReady)
		{
			try 
			{ 
				Process installer = new Process();
				installer.StartInfo.FileName = Version.GetLocalInstallerPath(); 
				processStarted =  installer.Start();
			} catch (Exception e)
			{
				LogManager.AddError(e.Message,"UpdateManager/RunInstallerAndClose");
                errorThrown = true;
                currentUpdateState = updateState.error;
			}
		}
		else
		{
			LogManager.AddError("Wasn't able to run the installer","UpdateManager/RunInstallerAndClose");
			message = "The installer wasn't downloaded correctly.";
			currentUpdateState = updateState.message;
		}
		
		//Quit the app if the installer process started correctly
		if(processStarted)
		{
			yield return null;
			Application.Quit();
		}	
		else if(installerReady && !errorThrown)
		{
			// Reached when Start returned false without throwing; an exception has already set
			// errorThrown and the error state, so it skips this branch.
			LogManager.AddError("Wasn't able to run the installer","UpdateManager/RunInstallerAndClose");
			message = "The installer wasn't started correctly.";
			currentUpdateState = updateState.message;
		}
	}
}
