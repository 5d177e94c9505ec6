/*
 * Checks how LoadContent brings data and models into CS_Distribution. The cases are a downloaded
 * session saved locally, each failure ending in the error stage, model parameters that change
 * tools, saving and the dock, several models in one session, a model with no data, and a saved
 * session restored. Start builds the scene, finds the session manager and the loader, and records
 * every error message and progress action they raise. AddData and AddModel write manifest entries,
 * plus files when content is given, under PathManager's folders.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static TestWorld;

public class LoadContentTests
{
	SessionManager sessions;
	LoadContent loader;
	/// <summary>
	/// xUnit creates a new instance for each test, so both lists start empty in every test.
	/// </summary>
	List<string> errors = new List<string>();
	List<string> updates = new List<string>();

	void Start()
	{
		TestWorld.Start("CS_Distribution");
		EngineHost.Seconds(6);
		sessions = Object.FindObjectOfType(typeof(SessionManager)) as SessionManager;
		loader = Object.FindObjectOfType(typeof(LoadContent)) as LoadContent;
		// Only the message and action strings are kept; process names and progress values are
		// dropped.
		loader.ProcessError += delegate(string process, string message) { errors.Add(message); };
		loader.ProcessUpdate += delegate(string process, float progress, string action) { updates.Add(action); };
	}

	void Run(IEnumerator load)
	{
		// Runs a loader coroutine on the loader itself and gives it six seconds of frames.
		loader.StartCoroutine(load);
		EngineHost.Seconds(6);
	}

	static void AddData(string dataName, string modelName, CSData localData)
	{
		CSData_ManifestItem item = new CSData_ManifestItem();
		// The data name also serves as its file name, matching the path written below.
		item.dataName = item.filename = dataName;
		item.modelName = modelName;
		DataManifest.dataManifestList[dataName] = item;
		// currentData is set before SaveData writes the file. A null localData leaves a manifest
		// entry with no file behind it.
		CSDataManager.currentData = localData;
		if (localData != null)
			CSDataManager.SaveData(PathManager.pathToData + "/" + dataName + ".csData", true);
	}

	static void AddModel(string modelName, string text)
	{
		CSModel_ManifestItem item = new CSModel_ManifestItem();
		item.modelName = modelName;
		item.filename = modelName;
		ModelManifest.modelManifestList[modelName] = item;
		// A null text adds the manifest entry without writing a .csModel file.
		if (text != null)
			File.WriteAllText(PathManager.pathToModels + "/" + item.filename + ".csModel", text);
	}

	[Fact]
	public void ANewSessionDownloadsAndSavesTheContentAndFliesThePartsHome()
	{
		Start();
		sessions.StartNewSession("arm");
		// Frames are stepped one at a time, at most 500, until the humerus exists and has a
		// MoveMeTo_cs. The next check therefore sees it before it reaches home.
		for (int i = 0; i < 500 && !(CSModelManager.children.ContainsKey("humerus") && Part("humerus").GetComponent<MoveMeTo_cs>() != null); i++)
			EngineHost.Frame();
		GameObject humerus = Part("humerus");
		Assert.NotEqual(new Vector3(0, 1.9f, 0), humerus.transform.position);
		EngineHost.Seconds(5);

		// Both downloaded files are kept locally.
		Assert.True(File.Exists(PathManager.pathToData + "/arm.csData"));
		Assert.True(File.Exists(PathManager.pathToModels + "/arm.csModel"));
		Assert.True(loader.contentIsReady);
		Assert.Equal("arm", CSDataManager.currentDataName);
		Assert.Equal(4, CSModelManager.children.Count);
		foreach (GameObject part in CSModelManager.children.Values)
		{
			Assert.True(part.active);
			Assert.Equal(part.GetComponent<OriginalPosition>().homePosition, part.transform.position);
		}
		Assert.Equal(new Vector3(0, 1.9f, 0), humerus.transform.position);
		Assert.Equal("Humerus", humerus.GetComponent<ObjectLabel>().primaryLabel);
		Assert.Equal("Hand Bones", Part("hand_bones").GetComponent<ObjectLabel>().primaryLabel);
		Assert.Equal(new List<string> { "bone", "upper arm" }, humerus.GetComponent<Tags>().myTags);
		// With its data loaded, the humerus's red channel is 0.93, against 0.8 from the model
		// alone in AModelWithoutADataFileGetsDataMadeFromTheModel.
		Assert.Equal(0.93f, humerus.renderer.material.color.r, 3);
		Assert.Equal(new Vector3(0, 0, -10), MainCamera.main.transform.localPosition);

		// With the download address pointed at local port 9, the same session must still load from
		// the saved files and raise no error.
		PathManager.distributionURL = "http://127.0.0.1:9";
		sessions.StartNewSession("arm");
		EngineHost.Seconds(6);
		Assert.True(loader.contentIsReady);
		Assert.Equal(4, CSModelManager.children.Count);
		Assert.Empty(errors);
	}

	[Fact]
	public void EveryFailureEndsInTheErrorStageWithItsReason()
	{
		Start();
		// Four failures: leg has no manifest entry, missing has no .csData file, nomodel's data
		// names a model with no file, and damaged's model text is not a model.
		AddData("missing", "arm", null);
		AddData("nomodel", "gone", new CSData());
		AddModel("gone", null);
		AddData("damaged", "damaged", new CSData());
		AddModel("damaged", "this is not a model");
		string[] dataNames = { "leg", "missing", "nomodel", "damaged" };
		string[] reasons = { "Could not get filename from data manifest for leg", "missing.csData", "Failed to get asset bundle", "Failed to make the asset bundle" };
		for (int i = 0; i < dataNames.Length; i++)
		{
			errors.Clear();
			sessions.StartNewSession(dataNames[i]);
			EngineHost.Seconds(6);
			// errors is cleared for each case, so errors[0] is that case's first message.
			Assert.Equal(LoadContent.LoadStage.error, loader.loadStage);
			Assert.False(loader.contentIsReady);
			Assert.Contains(reasons[i], errors[0]);
		}
		// No attempt reaches the success message.
		Assert.DoesNotContain("Success! Have fun!", updates);

		// Loading the model leg, which is not in the model manifest, also ends in the error stage.
		Run(loader.LoadModelAndInitializeData("leg"));
		Assert.Equal(LoadContent.LoadStage.error, loader.loadStage);
	}

	[Fact]
	public void AModelsParametersAndAnimationManagerConfigureToolsSaveAndDock()
	{
		Start();
		ToolManager_v2 tools = Object.FindObjectOfType(typeof(ToolManager_v2)) as ToolManager_v2;
		DrawSessionManager sessionGUI = Object.FindObjectOfType(typeof(DrawSessionManager)) as DrawSessionManager;
		AddData("rigged", "rigged", new CSData());
		// Each line of the model text starts with a keyword: root names the model, part gives a
		// name, a parent (-) and nine numbers, and component attaches a component, with
		// field=value settings, to a part or the model.
		AddModel("rigged", "root rigged\npart bone - 0 0 0 1 1 1 1 1 1\npart grid - 0 0 0 9 9 0 1 1 1\n"
			+ "component grid CSModelParameters isReferenceObject=true\ncomponent rigged CSAnimationManager_Rigged\n"
			+ "component rigged CSModelParameters disableSave=true disableDissectTools=true forceToolsOn=stick\n");
		sessions.StartNewSession("rigged");
		EngineHost.Seconds(6);
		// The part marked isReferenceObject is left out of the children, so only bone remains.
		Assert.Equal(new List<string> { "bone" }, new List<string>(CSModelManager.children.Keys));
		// The rigged model's parameters turn off session saving, hide peel, keep stick shown and
		// add a Skinned Animation control.
		Assert.False(sessionGUI.saveSessionIsEnabled);
		Assert.True(tools.GetButtonByName("peel").isHidden);
		Assert.False(tools.GetButtonByName("stick").isHidden);
		Assert.Contains(EngineHost.lastFrameGUI, r => r.text == "Skinned Animation");

		// Loading arm afterwards must undo each of these settings.
		sessions.StartNewSession("arm");
		EngineHost.Seconds(6);
		Assert.True(sessionGUI.saveSessionIsEnabled);
		Assert.False(tools.GetButtonByName("peel").isHidden);
		Assert.DoesNotContain(EngineHost.lastFrameGUI, r => r.text == "Skinned Animation");
	}

	[Fact]
	public void DataNamingMultiModelsLoadsThemHiddenKeepingTheirStatesByName()
	{
		Start();
		CSData tour = new CSData();
		// The tour lists damaged and hand. Damaged does not load, so modelStates holds only tour
		// and hand, with the palm hidden and the arm's parts shown.
		tour.multiModels.Add("damaged");
		tour.multiModels.Add("hand");
		AddData("tour", "arm", tour);
		AddData("damaged", "damaged", new CSData());
		AddModel("damaged", "this is not a model");
		AddData("hand", "hand", new CSData());
		AddModel("hand", "root hand\npart palm - 0 0 0 1 1 1 1 1 1\n");
		sessions.StartNewSession("tour");
		EngineHost.Seconds(8);
		MultiModelManager multi = Object.FindObjectOfType(typeof(MultiModelManager)) as MultiModelManager;
		Assert.Equal(new List<string> { "tour", "hand" }, new List<string>(multi.modelStates.Keys));
		Assert.False(multi.modelStates["hand"].children["palm"].active);
		Assert.True(Part("humerus").active);
		Assert.Equal("tour", CSDataManager.currentDataName);
		Assert.Equal(tour.multiModels, CSDataManager.currentData.multiModels);
		// Model swapping stays allowed after the set loads, and again after a hidden load of
		// damaged alone is run.
		Assert.True(multi.allowModelSwapping);

		Run(loader.LoadContentFromDatafile_MultiModel_Hidden("damaged"));
		Assert.True(multi.allowModelSwapping);
	}

	[Fact]
	public void AModelIsAddedToTheCurrentOneAndAModelAlreadyThereIsRefused()
	{
		Start();
		AddData("hand", "hand", new CSData());
		AddModel("hand", "root hand\npart palm - 0 0 0 1 1 1 1 1 1\n");
		sessions.StartNewSession("arm");
		EngineHost.Seconds(6);
		GameObject humerus = Part("humerus");
		// Adding hand with true keeps the arm's state under its name and hides its parts. The palm
		// is shown, and hand becomes the current data.
		Run(loader.LoadContentFromDatafile_MultiModel("hand", true));
		MultiModelManager multi = Object.FindObjectOfType(typeof(MultiModelManager)) as MultiModelManager;
		Assert.Equal(new List<string> { "arm", "hand" }, new List<string>(multi.modelStates.Keys));
		Assert.False(humerus.active);
		Assert.True(Part("palm").active);
		Assert.Equal("hand", CSDataManager.currentDataName);

		updates.Clear();
		// Adding arm when it is already present is refused with this action, and the palm stays
		// shown.
		Run(loader.LoadContentFromDatafile_MultiModel("arm", true));
		Assert.Contains("Error: models already present", updates);
		Assert.True(Part("palm").active);
	}

	[Fact]
	public void AModelWithoutADataFileGetsDataMadeFromTheModel()
	{
		Start();
		// Loading by model name builds data from the model: four part entries, the model's own
		// colour (red 0.8), and a home equal to each part's current position.
		Run(loader.LoadModelAndInitializeData("arm"));
		Assert.True(loader.contentIsReady);
		Assert.Equal(4, CSDataManager.currentData.parts.Count);
		GameObject humerus = Part("humerus");
		Assert.True(humerus.active);
		Assert.Equal("Humerus", humerus.GetComponent<ObjectLabel>().primaryLabel);
		Assert.Equal(0.8f, humerus.renderer.material.color.r, 3);
		Assert.Equal(humerus.transform.position, humerus.GetComponent<OriginalPosition>().homePosition);
	}

	[Fact]
	public void ASavedSessionRestoresCameraPartsAnnotationsMarksAndSlides()
	{
		Start();
		CSSession session = new CSSession();
		session.dataFileName = "arm";
		session.cameraPosition = new Vector3(0, 0, -8);
		session.focusPosition = new Vector3(0, 1, 0);
		CSObjectState ulna = new CSObjectState();
		ulna.objectName = "ulna";
		ulna.active = false;
		session.objectStates.Add(ulna);
		CSAnnotation annotation = new CSAnnotation();
		annotation.text = "Elbow";
		session.annotations.Add(annotation);
		session.marks.Add(new CSMark());
		string path = TestWorld.home + "/arm.csSession";
		session.Save(path);
		sessions.OpenSessionFromPath(path);
		EngineHost.Seconds(8);
		// Reopening restores the hidden ulna, the camera, the focus, the annotation text and one
		// mark object, with the humerus at its home.
		Assert.False(Part("ulna").active);
		Assert.Equal(Part("humerus").GetComponent<OriginalPosition>().homePosition, Part("humerus").transform.position);
		Assert.Equal(new Vector3(0, 0, -8), MainCamera.main.transform.localPosition);
		Assert.Equal(new Vector3(0, 1, 0), MainCamera.main.transform.parent.position);
		Assert.Contains(EngineHost.lastFrameGUI, r => r.text == "Elbow");
		Assert.Single(EngineHost.AllGameObjects().FindAll(g => g.tag == "Mark"));

		// Two slides are added, with camera z -6 at index 0 and z -5 at index 1.
		for (int z = 6; z >= 5; z--)
		{
			CSPresentationSlide slide = new CSPresentationSlide();
			slide.cameraPosition = new Vector3(0, 0, -z);
			session.presentationSlides.Add(slide);
		}
		session.Save(path);
		// The request is set once: the first open shows slide 1 at z -5 and the second shows slide
		// 0 at z -6.
		sessions.slideToRequestOnLoad = 1;
		foreach (float z in new float[] { -5, -6 })
		{
			sessions.OpenSessionFromPath(path);
			EngineHost.Seconds(8);
			Assert.Equal(z, MainCamera.main.transform.localPosition.z);
		}
		// Although the session holds a mark, no Mark object is in the scene after these loads.
		Assert.Empty(EngineHost.AllGameObjects().FindAll(g => g.tag == "Mark"));
	}
}
