/*
 * Drives UpdateManager and VideoCaptureManager against a per-test server folder: a copy of the
 * sample distribution plus two installer files, set as CS_DISTRIBUTION_URL before startup runs.
 * Coroutines are started directly and stepped with "frames", then the lists of out-of-date and
 * failed files, the state, the message and the written files are checked. Files are deleted from
 * the server copy, or their local targets are blocked, to reach each failure path.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static TestWorld;

public class UpdateTests
{
	/// <summary>
	/// xUnit creates a new instance for each test, so every test has its own server path here.
	/// </summary>
	string server;

	// A started program whose server is a copy of the sample distribution with the installers added.
	UpdateManager Start()
	{
		TestWorld.Start("CS_Distribution");
		server = Path.Combine(TestWorld.home, "server");
		foreach (string f in Directory.GetFiles(TestWorld.Distribution, "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(server, Path.GetRelativePath(TestWorld.Distribution, f));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(f, copy);
		}
		Directory.CreateDirectory(Path.Combine(server, "cs_installers"));
		Directory.CreateDirectory(Path.Combine(server, "cs_sims"));
		File.WriteAllText(Path.Combine(server, "cs_installers", "CyberScience3DSetup.exe"), "installer");
		File.WriteAllText(Path.Combine(server, "cs_sims", "debutsetup.exe"), "capture installer");
		Environment.SetEnvironmentVariable("CS_DISTRIBUTION_URL", new Uri(server).AbsoluteUri);
		TestWorld.Run("wait 6");
		return UnityEngine.Object.FindObjectOfType(typeof(UpdateManager)) as UpdateManager;
	}

	[Fact]
	public void CheckAndDownload_FillTheDataAndModelsFolders()
	{
		UpdateManager updates = Start();
		// A normal check lists only arm; once alphaBuild is set, the added "hidden" entry is
		// listed too, while the models stay just arm; both changes are reverted before the
		// download.
		DataManifest.dataManifestList["hidden"] = new CSData_ManifestItem { dataName = "hidden", filename = "hidden", modelName = "arm" };
		updates.StartCoroutine(updates.CheckForUpdates());
		TestWorld.Run("frames 3");
		Assert.Equal(UpdateManager.updateState.showing, updates.currentUpdateState);
		Assert.Equal(new string[] { "arm" }, updates.dataOutOfDate.ToArray());
		Assert.Equal(new string[] { "arm" }, updates.modelsOutOfDate.ToArray());

		Version.alphaBuild = true;
		updates.StartCoroutine(updates.CheckForUpdates());
		TestWorld.Run("frames 3");
		Assert.Equal(new string[] { "arm", "hidden" }, updates.dataOutOfDate.ToArray());
		Assert.Equal(new string[] { "arm" }, updates.modelsOutOfDate.ToArray());
		DataManifest.dataManifestList.Remove("hidden");
		Version.alphaBuild = false;
		updates.StartCoroutine(updates.CheckForUpdates());
		TestWorld.Run("frames 3");

		// After the download both files exist and nothing has failed, and a new check finds
		// nothing out of date.
		updates.StartCoroutine(updates.DownloadAllContent());
		TestWorld.Run("frames 10");
		Assert.True(File.Exists(Path.Combine(PathManager.pathToData, "arm.csData")));
		Assert.True(File.Exists(Path.Combine(PathManager.pathToModels, "arm.csModel")));
		Assert.Empty(updates.filesErroredOut);
		Assert.Equal(UpdateManager.updateState.message, updates.currentUpdateState);
		Assert.Equal("The download process is complete", updates.message);

		updates.StartCoroutine(updates.CheckForUpdates());
		TestWorld.Run("frames 3");
		Assert.Empty(updates.dataOutOfDate);
		Assert.Empty(updates.modelsOutOfDate);
	}

	[Fact]
	public void AFileMissingOnTheServer_IsListedInFilesErroredOut()
	{
		UpdateManager updates = Start();
		// With the data file gone from the server, only arm.csData fails and is logged, and the
		// model is still saved.
		File.Delete(Path.Combine(server, "cs_data", "arm.csData"));
		updates.StartCoroutine(updates.CheckForUpdates());
		TestWorld.Run("frames 3");
		updates.StartCoroutine(updates.DownloadAllContent());
		TestWorld.Run("frames 10");
		Assert.Single(updates.filesErroredOut);
		Assert.EndsWith("arm.csData", updates.filesErroredOut[0]);
		Assert.True(Logged("Error [UpdateManager/DownloadFile] DownloadFile WWW failed"));
		Assert.False(File.Exists(Path.Combine(PathManager.pathToData, "arm.csData")));
		Assert.True(File.Exists(Path.Combine(PathManager.pathToModels, "arm.csModel")));
		Assert.Equal(UpdateManager.updateState.message, updates.currentUpdateState);

		// a model that cannot be written locally is listed too, and not logged as saved
		Directory.Delete(PathManager.pathToModels, true);
		// Clearing the log makes sure a "saved it to" line from the first download cannot count;
		// index 1 of the list is the model that could not be written.
		LogManager.logItems.Clear();
		updates.StartCoroutine(updates.CheckForUpdates());
		TestWorld.Run("frames 3");
		updates.StartCoroutine(updates.DownloadAllContent());
		TestWorld.Run("frames 10");
		Assert.Equal(2, updates.filesErroredOut.Count);
		Assert.EndsWith("arm.csModel", updates.filesErroredOut[1]);
		Assert.False(Logged("saved it to: " + Path.Combine(PathManager.pathToModels, "arm.csModel")));
	}

	[Fact]
	public void Cancel_StopsTheDownload()
	{
		UpdateManager updates = Start();
		updates.StartCoroutine(updates.CheckForUpdates());
		TestWorld.Run("frames 3");
		updates.StartCoroutine(updates.DownloadAllContent());
		// Cancelling right after starting, before any frame runs, ends with "Download canceled"
		// and no model file.
		updates.cancelDownloadAll();
		TestWorld.Run("frames 10");
		Assert.Equal("Download canceled", updates.message);
		Assert.Equal(UpdateManager.updateState.message, updates.currentUpdateState);
		Assert.False(File.Exists(Path.Combine(PathManager.pathToModels, "arm.csModel")));
	}

	[Fact]
	public void Installer_IsDownloaded_AndOneThatCannotStartIsReported()
	{
		UpdateManager updates = Start();
		// On the default platform the installer URL is empty, so the download ends in the error
		// state.
		updates.StartCoroutine(updates.DownloadLatestInstaller());
		TestWorld.Run("frames 3");
		Assert.True(Logged("The URL of the latest installer was empty"));
		Assert.Equal(UpdateManager.updateState.error, updates.currentUpdateState);

		// On Windows the URL is the server's cs_installers file, the local copy matches it, and
		// the state asks to verify a restart.
		Application.platform = RuntimePlatform.WindowsPlayer;
		updates.StartCoroutine(updates.DownloadLatestInstaller());
		TestWorld.Run("frames 5");
		Assert.Equal(PathManager.distributionURL + "/cs_installers/CyberScience3DSetup.exe", Version.GetInstallerUrl());
		Assert.Equal("installer", File.ReadAllText(Version.GetLocalInstallerPath()));
		Assert.Equal(UpdateManager.updateState.verifyRestart, updates.currentUpdateState);

		// The downloaded text file cannot be started, so the error is logged, the state is error,
		// and no quit is requested.
		updates.StartCoroutine(updates.RunInstallerAndClose());
		TestWorld.Run("frames 3");
		Assert.True(Logged("Error [UpdateManager/RunInstallerAndClose]"));
		Assert.Equal(UpdateManager.updateState.error, updates.currentUpdateState);
		Assert.False(EngineHost.quitRequested);

		// an installer that failed to download is never run
		File.Delete(Path.Combine(server, "cs_installers", "CyberScience3DSetup.exe"));
		// Once the download has failed, running the installer only sets its message.
		updates.StartCoroutine(updates.DownloadLatestInstaller());
		TestWorld.Run("frames 5");
		Assert.Equal(UpdateManager.updateState.error, updates.currentUpdateState);
		updates.StartCoroutine(updates.RunInstallerAndClose());
		TestWorld.Run("frames 3");
		Assert.Equal("The installer wasn't downloaded correctly.", updates.message);
	}

	[Fact]
	public void VideoCaptureInstaller_IsDownloadedIntoTheUserFolder()
	{
		Start();
		VideoCaptureManager capture = UnityEngine.Object.FindObjectOfType(typeof(VideoCaptureManager)) as VideoCaptureManager;
		// Capture is not detected on Windows here, so starting it fails and is logged.
		Application.platform = RuntimePlatform.WindowsPlayer;
		Assert.False(capture.DetectVideoCapture_Windows());
		Assert.False(capture.StartVideoCapture());
		Assert.True(Logged("Error [VideoCaptureManager/StartVideoCapture]"));

		// The installer is saved in the user data folder, but running it fails, so the state ends
		// as error.
		capture.StartCoroutine(capture.DownloadAndRunVideoCaptureInstaller());
		TestWorld.Run("frames 5");
		string installer = Path.Combine(PathManager.userApplicationData, "debutsetup.exe");
		Assert.Equal("capture installer", File.ReadAllText(installer));
		Assert.True(Logged("Error [VideoCaptureManager/DownloadAndRunVideoCaptureInstaller]"));
		Assert.Equal(DownloadState.error, capture.downloadState);

		// an installer that cannot be written is neither reported saved nor started
		LogManager.logItems.Clear();
		File.Delete(installer);
		// A folder at the installer's path blocks the write, so no success is logged and the state
		// is error.
		Directory.CreateDirectory(installer);
		capture.StartCoroutine(capture.DownloadAndRunVideoCaptureInstaller());
		TestWorld.Run("frames 5");
		Assert.Equal(DownloadState.error, capture.downloadState);
		Assert.False(Logged("Seccessfully downloaded"));

		// With the file gone from the server, the download itself fails.
		File.Delete(Path.Combine(server, "cs_sims", "debutsetup.exe"));
		capture.StartCoroutine(capture.DownloadAndRunVideoCaptureInstaller());
		TestWorld.Run("frames 5");
		Assert.Equal(DownloadState.error, capture.downloadState);
	}
}
