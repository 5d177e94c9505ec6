/*
 * Checks how the program starts: a first standalone run that downloads and saves the manifests, a
 * second that reads the saved copies, an unreachable server, an editor preview that uses only
 * local files, holding D to clear downloads, the fallbacks of the lookups and the refusal of
 * licences. Restart rebuilds the scene but keeps the HOME of the last TestWorld.Start, so the
 * files that run wrote remain. LogShows passes only if the log window is open and the text is
 * drawn in a label.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static TestWorld;

public class StartupTests
{
	/// <summary>
	/// Static fields and HOME are left as they are, so the next start reads what the previous one
	/// saved.
	/// </summary>
	static void Restart()
	{
		LogManager.logItems.Clear();
		EngineHost.Reset();
		Scenes.Build("CS_Distribution");
	}

	static bool LogShows(string text)
	{
		return LogManager.showLog && EngineHost.lastFrameGUI.Exists(delegate(GUIRecord r) { return r.kind == "Label" && r.text.Contains(text); });
	}

	[Fact]
	public void FirstStartDownloadsAndSavesTheManifests_SecondStartReadsTheSavedCopies()
	{
		Start("CS_Distribution");
		TestWorld.Run("wait 1");
		Assert.Contains(EngineHost.lastFrameGUI, r => r.text == "Starting Cyber Science...");
		TestWorld.Run("wait 5");
		Assert.True(Logged("Setup for Standalone"));
		Assert.True(Logged("Saved the data manifest to"));
		Assert.True(Logged("Saved the model manifest to"));
		Assert.True(Logged("Read the term list from the resources"));
		Assert.True(File.Exists(Path.Combine(PathManager.pathToData, "dataManifest.xml")));
		Assert.True(File.Exists(Path.Combine(PathManager.pathToData, "modelManifest.xml")));
		// User data is kept under the temporary HOME chosen for this test.
		Assert.StartsWith(TestWorld.home, PathManager.userApplicationData);
		Assert.Equal("arm", DataManifest.GetModelName("arm"));
		Assert.False((UnityEngine.Object.FindObjectOfType(typeof(Splash)) as Splash).enabled);
		Assert.False(LogManager.showLog);

		Restart();
		TestWorld.Run("wait 6");
		Assert.False(Logged("Downloading"));
		Assert.True(Logged("Read the data manifest from " + PathManager.pathToData));
		Assert.True(Logged("Read the model manifest from " + PathManager.pathToData));
		Assert.True(DataManifest.ManifestIsReady() && ModelManifest.ManifestIsReady());
	}

	[Fact]
	public void ServerDown_TheLogOpensWithTheFailedDownload()
	{
		Start("CS_Distribution");
		// The server URL is replaced after the scene is built but before any time passes, so the
		// manifest downloads go to a folder that does not exist.
		Environment.SetEnvironmentVariable("CS_DISTRIBUTION_URL", new Uri(Path.Combine(TestWorld.home, "no-server")).AbsoluteUri);
		TestWorld.Run("wait 6");
		Assert.True(LogShows("Error [XmlListFile/FromWeb] The data manifest download failed"));
		Assert.True(LogShows("Error [XmlListFile/FromWeb] The model manifest download failed"));
		Assert.False(File.Exists(Path.Combine(PathManager.pathToData, "dataManifest.xml")));
	}

	[Fact]
	public void PreviewModelInTheEditor_ReadsOnlyTheLocalFiles()
	{
		string assets = Path.Combine(Path.GetTempPath(), "cs3d-tests", Guid.NewGuid().ToString("N"));
		// After the build, dataPath is set to an empty temporary folder before any frame runs;
		// three failures are expected, the log is locked, and nothing is downloaded.
		Start("CS_PreviewModel", "-editor");
		Application.dataPath = assets;
		TestWorld.Run("wait 6");
		Assert.True(Logged("Setup for Develop"));
		Assert.True(LogShows("Error [StartupSequence/GetDataManifest] Data Manifest Fail: No local data manifest at " + assets));
		Assert.True(LogShows("Model Manifest Fail"));
		Assert.True(LogShows("Term List Fail"));
		Assert.True(LogManager.lockLog);
		Assert.False(Logged("Downloading"));

		// Here pathToData lies under the assets folder, as the later "Read ... from" messages
		// show, so the second preview start finds these copies.
		foreach (string f in new string[] { "dataManifest.xml", "modelManifest.xml" })
			File.Copy(Path.Combine(TestWorld.Distribution, f), Path.Combine(PathManager.pathToData, f));
		File.WriteAllText(Path.Combine(PathManager.pathToData, "termList.xml"), (Resources.Load("termList", typeof(TextAsset)) as TextAsset).text);
		Start("CS_PreviewModel", "-editor");
		Application.dataPath = assets;
		TestWorld.Run("wait 6");
		Assert.True(Logged("Read the data manifest from " + assets));
		Assert.True(Logged("Read the term list from " + assets));
		Assert.False(Logged("Error"));
		Assert.False(Logged("Downloading"));
	}

	[Fact]
	public void HoldingD_ClearsTheDownloadedDataAndModels()
	{
		Start("CS_Distribution");
		TestWorld.Run("wait 6");
		string model = Path.Combine(PathManager.pathToModels, "arm.csModel");
		// A model file is written, then D is held through a restart, which must delete it and
		// download the manifests again.
		File.WriteAllText(model, "root arm");
		Restart();
		TestWorld.Run("hold D", "wait 6", "release D");
		Assert.True(Logged("Warning [StartupSequence/SetupForDistribution] Clearing Data"));
		Assert.False(File.Exists(model));
		Assert.True(Logged("Saved the data manifest to"));
	}

	[Fact]
	public void UnknownNamesAndFramesFallBack()
	{
		// Unknown names give empty strings, and an unknown frame gives a null term and the
		// caller's fallback label; frames 4552 and 4000 are found in the term list from the
		// resources.
		Assert.Equal(string.Empty, DataManifest.GetFilename("no such data"));
		Assert.Equal(string.Empty, DataManifest.GetModelName("no such data"));
		Assert.True(CSTermManager.GetTermListFromResources());
		Assert.Null(CSTermManager.GetTermByFrame(99999));
		Assert.Equal("Fallback", CSTermManager.GetLabelFromFrameAndLanguage(99999, "English", "Fallback"));
		Assert.Equal("Login", CSTermManager.GetLabelFromFrameAndLanguage(4552, "English", "x"));
		Assert.Equal("Peel", CSTermManager.GetTermByFrame(4000).GetCurrentTerm());
	}

	[Fact]
	public void MissingOrUnreadableLicenceIsRefused()
	{
		string dir = Path.Combine(Path.GetTempPath(), "cs3d-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		// An empty folder has no licence file; 200 random bytes from seed 4 are the same on every
		// run and are refused with any pass, including an empty one.
		PathManager.globalApplicationData = dir;
		Assert.False(CSLicenseManager.ReadLicenseData("some pass"));
		Assert.False(CSLicenseManager.IsLicenseValid());
		byte[] junk = new byte[200];
		new System.Random(4).NextBytes(junk);
		File.WriteAllBytes(Path.Combine(dir, "csLicense.lic"), junk);
		Assert.False(CSLicenseManager.ReadLicenseData("some pass"));
		Assert.False(CSLicenseManager.ReadLicenseData(string.Empty));
		Assert.False(CSLicenseManager.IsLicenseValid());
	}
}
