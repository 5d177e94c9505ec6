/*
 * Runs the whole load sequence for the anatomy viewer as chained Unity coroutines. A public loader
 * resolves a data file, fetches it from disk, the web or a given URL, then fetches and
 * instantiates the model asset bundle, waits for the term list, applies the data and finally the
 * saved session. Nested steps report failure only by setting loadStage to error, so each caller
 * checks loadStage after every nested coroutine and stops there. Progress and failures go out
 * through the ProcessUpdate and ProcessError events, while the shared state lives in static
 * managers such as CSDataManager and CSModelManager. Hidden loads back up the shown model's
 * children dictionary and restore it afterwards, so a second model can be held in memory without
 * replacing the visible one.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;



public class LoadContent : MonoBehaviour

{

	

	/// <summary>
	/// Set false at the start of the full loaders and true only once every step has passed, so an
	/// error exit leaves it false for anyone polling it.
	/// </summary>
	public bool contentIsReady = false;

	public bool errorThrown = false;

	public string errorMessage;

	

	/// <summary>
	/// Pollable state of the current load: error is left in place when a step fails, and the full
	/// loaders put it back to none on success.
	/// </summary>
	public LoadStage loadStage = LoadStage.none;

	public enum LoadStage {none, error, loadingData, loadingModel, applyingData, finished, clearingScene};

	

	/// <summary>
	/// Set to 0 when a sub-load starts and to 1 when data loading finishes; while model bytes
	/// download it holds 90% of the manager's progress, e.g. 0.5 becomes 0.45.
	/// </summary>
	public float progress = 0;

	/// <summary>
	/// Last status text set by the web download loops; the other steps send their text only through
	/// ProcessUpdate.
	/// </summary>
	public string currentAction;

	

	//other managers

	SessionManager sessionManager;

	AnnotationManager annotationManager;

	PresentationMananger presentationManager;

	MarkManager markManager;

	DrawLowerRightDock lowerRightDock;

	MultiModelManager multiModelManager;

	ToolManager_v2 toolManager;

	GlobalVariables globalsVariables;

	DrawSessionManager sessionManagerGUI;

	

	//used to hide bundles

	Dictionary<string, GameObject> childrenBackup = new Dictionary<string, GameObject>();



	//MulticastDelegate kind of dealio--------------------------------

	//design from: http://answers.unity3d.com/questions/305670/c-create-event-with-variable-arguments.html



	//loading event

	public delegate void ProcessUpdateEvent(string processName, float progress, string currentAction);

	/// <summary>
	/// Raised directly without a null check, so a subscriber must be attached before any load
	/// coroutine runs.
	/// </summary>
	public event ProcessUpdateEvent ProcessUpdate;



	//error event

	public delegate void ProcessErrorEvent(string processName, string errorMessage);

	/// <summary>
	/// Raised alongside loadStage being set to error; the error text is also kept in errorMessage
	/// for the data steps.
	/// </summary>
	public event ProcessErrorEvent ProcessError;



	/// <summary>
	/// Looks up each manager once by type; every one of them must already exist in the scene, since
	/// the load paths use these references without null checks.
	/// </summary>
	void Start()

	{

		sessionManager = (SessionManager)FindObjectOfType(typeof(SessionManager));

		annotationManager = (AnnotationManager)FindObjectOfType(typeof(AnnotationManager));

		presentationManager = (PresentationMananger)FindObjectOfType(typeof(PresentationMananger));

		markManager = (MarkManager)FindObjectOfType(typeof(MarkManager));

		

		lowerRightDock = FindObjectOfType(typeof(DrawLowerRightDock)) as DrawLowerRightDock;

		multiModelManager = FindObjectOfType(typeof(MultiModelManager)) as MultiModelManager;

		toolManager = (ToolManager_v2)FindObjectOfType(typeof(ToolManager_v2));

		globalsVariables = (GlobalVariables)FindObjectOfType(typeof(GlobalVariables));

		sessionManagerGUI = (DrawSessionManager)FindObjectOfType(typeof(DrawSessionManager));

		

		

	

	}



	// Update is called once per frame

	void Update ()

	{



	} //Update



	///---------------------------------------------------------------Public Calls

	public IEnumerator LoadContentFromDatafile(string dataName)

	{

		// The full-scene load: clear everything, load data, load the model, apply data, then apply
		// the session.
		contentIsReady = false;

		loadStage = LoadStage.loadingData;

		// The one-second wait happens before anything is cleared, so the old scene stays visible
		// during it.
		yield return new WaitForSeconds(1); //pause a sec

		

		// Extra models from a multi-model tour are cleared first, before ClearScene removes the
		// current model and its bundle.
		if (multiModelManager.multiModelsLoaded)

		{

			multiModelManager.ClearAll ();

		}

		

		

		ClearScene();

		

		ProcessUpdate("loadSession", 1.0f, "Session is loaded");

		// Yielding a nested StartCoroutine waits for that coroutine to finish; a failure inside it
		// only shows up as loadStage == error, which is why the next line checks it.
		yield return StartCoroutine(LoadData(dataName));
		if (loadStage == LoadStage.error) yield break;

		

		loadStage = LoadStage.loadingModel;

		yield return null; //pause for a frame



		//Get the model

		ProcessUpdate("getModel",  0.0f, "Resolving filename...");

		// The model name is resolved from the same data name, so the manifest must map the data
		// file to its model.
		string modelName = DataManifest.GetModelName(dataName);

		yield return null;



		// false means a visible load: children are rebuilt from every renderer and the tool GUI is
		// configured for the new model.
		yield return StartCoroutine(LoadModelBytes(modelName, false));
		if (loadStage == LoadStage.error) yield break;

		

	

		loadStage = LoadStage.applyingData;



		//wait for termlist if need be

		//stay here until term list is ready

		ProcessUpdate("applySession",  0.5f, "Waiting for term list..");

		// Blocks the sequence one frame at a time until the term list download completes;
		// ApplyData must not run before that.
		while (!CSTermManager.termListIsReady)

		{

			// Converts the fraction to a whole percent for the message, e.g. 0.427 gives 42 and
			// the text "Waiting for term list... 42%"; the progress argument stays at 0.
			int progressInInt = (int)(CSTermManager.downloadProgress * 100.0f);

			string feedbackStr = "Waiting for term list... " + progressInInt + "%";

			ProcessUpdate("applySession",  0.0f, feedbackStr);

			yield return null;

		}



		//Apply data

		ProcessUpdate("applySession",  0.5f, "Applying data to the model...");

		yield return null;

		

		// false here is the visible-load flag; the hidden loader passes true.
		CSDataManager.ApplyData(false);

		



		//Apply session

		ProcessUpdate("applySession",  0.5f, "Applying session to the scene...");

		yield return null;



		// ApplySession depends on the children dictionary filled by LoadModelBytes and on the data
		// applied just above.
		ApplySession();

		





		//we're done

		ProcessUpdate("applySession",  0.5f, "Success! Have fun!");



		// finished lasts only through the half-second pause so listeners can show the success text
		// before the state goes back to none.
		loadStage = LoadStage.finished;

		yield return new WaitForSeconds(0.5f); //pause a sec

		ProcessUpdate("applySession",  1.0f, "Success! Have fun!");

		

		contentIsReady = true;

		loadStage = LoadStage.none;

		// The current data name is recorded only after success, so the duplicate check in the
		// multi-model loaders compares against the last fully loaded data.
		CSDataManager.currentDataName = dataName;

		

	} //LoadContentFromDatafile

	

	public IEnumerator LoadContentFromDatafile_MultiModel(string dataName, bool addCurrent)

	{

		// Rejects data that is already shown or already registered with the multi-model manager,
		// e.g. requesting the current data name ends here with an error message and no scene
		// change.
		if ((CSDataManager.currentDataName == dataName) || (multiModelManager.modelStates.ContainsKey(dataName)))

		{

			LogManager.AddError("Trying to load a model that's already loaded; ending sequence", "LoadContent/LoadContentFromDatafile_MultiModel");

			ProcessUpdate("applySession",  0.5f, "Error: models already present");

			loadStage = LoadStage.finished;

			// The error text stays visible for two seconds before the progress is reported as
			// complete.
			yield return new WaitForSeconds(2.0f); //pause a sec

			ProcessUpdate("applySession",  1.0f, "Error: models already present");

			loadStage = LoadStage.none;

			yield break;

		}

		

		// With addCurrent the currently shown model is recorded and faded out before its
		// dictionary entries are replaced; no ClearScene runs on this path, so its objects are not
		// destroyed.
		if (addCurrent)

		{

			multiModelManager.AddCurrentModel();

			multiModelManager.FadeCurrentModelOut();

		}

		

		contentIsReady = false;

		loadStage = LoadStage.loadingData;

		yield return new WaitForSeconds(1); //pause a sec

		

		ProcessUpdate("loadSession", 1.0f, "Session is loaded");

		yield return StartCoroutine(LoadData(dataName));
		if (loadStage == LoadStage.error) yield break;

		

		// The data's multi-model list is copied right after LoadData, before later steps can
		// change CSDataManager.currentData.
		List<string> multiModelNamesFromData = new List<string>();

		if (CSDataManager.currentData.multiModels.Count > 0)

		{

			foreach (string name in CSDataManager.currentData.multiModels)

				multiModelNamesFromData.Add (name);

		}

		

		loadStage = LoadStage.loadingModel;

		yield return null; //pause for a frame



		//Get the model

		ProcessUpdate("getModel",  0.0f, "Resolving filename...");

		string modelName = DataManifest.GetModelName(dataName);

		yield return null;



		yield return StartCoroutine(LoadModelBytes(modelName, false));
		if (loadStage == LoadStage.error) yield break;

		

	

		loadStage = LoadStage.applyingData;



		//wait for termlist if need be

		//stay here until term list is ready

		ProcessUpdate("applySession",  0.5f, "Waiting for term list..");

		while (!CSTermManager.termListIsReady)

		{

			int progressInInt = (int)(CSTermManager.downloadProgress * 100.0f);

			string feedbackStr = "Waiting for term list... " + progressInInt + "%";

			ProcessUpdate("applySession",  0.0f, feedbackStr);

			yield return null;

		}



		//Apply data

		ProcessUpdate("applySession",  0.5f, "Applying data to the model...");

		yield return null;

		

		CSDataManager.ApplyData(false);



		//because we're not a new session per se, we want to spiff this model into the world gradually

		foreach (GameObject child in CSModelManager.children.Values)

		{

			// Each object with an OriginalPosition is dropped at a random point within 50 units of
			// the origin and given a mover that takes it back to its home position; objects
			// without one are only activated.
			OriginalPosition op = child.GetComponent<OriginalPosition>();

			

			if (op != null)

			{

				child.transform.position = Random.insideUnitSphere * 50.0f;

				MoveMeTo_cs mover = child.AddComponent<MoveMeTo_cs>();

				// A random approxTime between 0 and 0.5 staggers the movers so the pieces do not
				// all arrive together.
				mover.approxTime = Random.Range(0.0f, 0.5f);

				mover.finalPos = op.homePosition; 



			}

			

			child.active = true;

		}



		//we're done

		ProcessUpdate("applySession",  0.5f, "Success! Have fun!");



		loadStage = LoadStage.finished;

		yield return new WaitForSeconds(0.5f); //pause a sec

		ProcessUpdate("applySession",  1.0f, "Success! Have fun!");

		

		contentIsReady = true;

		loadStage = LoadStage.none;

		CSDataManager.currentDataName = dataName; 



		// If the data lists further models, this model's bundle is unloaded and all listed models
		// are queued instead of registering this one; otherwise this model itself is added to the
		// multi-model set.
		if (multiModelNamesFromData.Count > 0)

		{

			CSModelManager.currentBundle.Unload(true);

			StartCoroutine(multiModelManager.QueueMultiModelsToLoad(multiModelNamesFromData, true));

		}

		else

		{

			multiModelManager.AddCurrentModel();

		}



	}

	

	public IEnumerator LoadContentFromDatafile_MultiModel_Hidden(string dataName)

	{

		// Same duplicate rule as the visible multi-model loader, but it reports completion at once
		// without a pause.
		if ((CSDataManager.currentDataName == dataName) || (multiModelManager.modelStates.ContainsKey(dataName)))

		{

			LogManager.AddError("Trying to load a model that's already loaded; ending sequence", "LoadContent/LoadContentFromDatafile_MultiModel");

			ProcessUpdate("applySession",  1.0f, "Error: models already present");

			loadStage = LoadStage.none;

			yield break;

		}

		

		// loadStage stays none during a hidden load so the visible progress state does not change;
		// it only becomes error if a sub-step fails.
		loadStage = LoadStage.none;
		// Remembered so the shown model's data name can be restored at the end.
		string currentModel_dataName = CSDataManager.currentDataName;

		

		yield return null;

		

		yield return StartCoroutine(LoadData(dataName));
		if (loadStage == LoadStage.error) yield break;

		

		yield return null; //pause for a frame



		//Get the model

		string modelName = DataManifest.GetModelName(dataName);

		yield return null;



		// true makes LoadModelBytes back up the shown children, disable model swapping while bytes
		// are turned into a bundle, and skip the tool and dock setup.
		yield return StartCoroutine(LoadModelBytes(modelName, true));
		if (loadStage == LoadStage.error) yield break;

		

	

		//Apply data

		yield return null;

		

		// true marks this as the hidden application of the data.
		CSDataManager.ApplyData(true);



		

		yield return null; 



		// Hands the background model to the multi-model manager under its data name before
		// swapping is allowed again.
		multiModelManager.AddCurrentHiddenModel(dataName);

		

		yield return null;



		// Re-enables swapping that LoadModelBytes turned off for the hidden load.
		multiModelManager.allowModelSwapping = true;



		//fix children dictionary

		if (childrenBackup.Count > 0)

		{

			// Puts back the shown model's objects, which LoadModelBytes replaced with the hidden
			// model's; when the backup is empty the dictionary is left holding the hidden model's
			// objects.
			CSModelManager.children.Clear();

			foreach (KeyValuePair<string, GameObject> pair in childrenBackup)

			{

				CSModelManager.children.Add(pair.Key, pair.Value);

			}

		}



		// If the load left currentDataName pointing at the hidden model, it is set back to the
		// model that stays on screen.
		if (CSDataManager.currentDataName == dataName)

			CSDataManager.currentDataName = currentModel_dataName;

		

	}

	

	/// <summary>
	/// Same sequence as LoadContentFromDatafile, but data and model bytes come from the given URLs
	/// instead of the manifest.
	/// </summary>
	public IEnumerator LoadContentForSafari(string safari_modelUrl, string safari_dataUrl)

	{

		contentIsReady = false;

		loadStage = LoadStage.loadingData;

		yield return new WaitForSeconds(1); //pause a sec

		

		if (multiModelManager.multiModelsLoaded)

		{

			multiModelManager.ClearAll ();

		}

		

		

		ClearScene();

		

		ProcessUpdate("loadSession", 1.0f, "Session is loaded");

		// After this step the session manager's current session supplies the data file name used
		// for the model name and for currentDataName.
		yield return StartCoroutine(LoadData_SafariUrl(safari_dataUrl));
		if (loadStage == LoadStage.error) yield break;

		

		loadStage = LoadStage.loadingModel;

		yield return null; //pause for a frame



		//Get the model

		ProcessUpdate("getModel",  0.0f, "Resolving filename...");

		string modelName = DataManifest.GetModelName(sessionManager.currentSession.dataFileName);

		yield return null;



		// The model bytes come from the URL, but the bundle is decoded using the model name
		// derived from the session's data file name.
		yield return StartCoroutine(LoadModelBytes_SafariUrl(safari_modelUrl));
		if (loadStage == LoadStage.error) yield break;

		

	

		loadStage = LoadStage.applyingData;



		//wait for termlist if need be

		//stay here until term list is ready

		ProcessUpdate("applySession",  0.5f, "Waiting for term list..");

		while (!CSTermManager.termListIsReady)

		{

			int progressInInt = (int)(CSTermManager.downloadProgress * 100.0f);

			string feedbackStr = "Waiting for term list... " + progressInInt + "%";

			ProcessUpdate("applySession",  0.0f, feedbackStr);

			yield return null;

		}



		//Apply data

		ProcessUpdate("applySession",  0.5f, "Applying data to the model...");

		yield return null;

		

		CSDataManager.ApplyData(false);

		



		//Apply session

		ProcessUpdate("applySession",  0.5f, "Applying session to the scene...");

		yield return null;



		ApplySession();

		





		//we're done

		ProcessUpdate("applySession",  0.5f, "Success! Have fun!");



		loadStage = LoadStage.finished;

		yield return new WaitForSeconds(0.5f); //pause a sec

		ProcessUpdate("applySession",  1.0f, "Success! Have fun!");

		

		contentIsReady = true;

		loadStage = LoadStage.none;

		// The data name comes from the session rather than from a parameter, since this loader is
		// given only URLs.
		CSDataManager.currentDataName = sessionManager.currentSession.dataFileName;

		

	} //LoadSessionForSafari

	

	/// <summary>
	/// Rebuilds the scene from sessionManager.currentSession: four mutually exclusive cases decide
	/// how the model appears and how the camera is set, and a multi-model tour is started at the
	/// end if needed.
	/// </summary>
	public void ApplySession()

	{

		CSSession session = sessionManager.currentSession;

		

		// Annotations, slides and marks are cleared first so every branch below starts from an
		// empty overlay.
		annotationManager.ClearAnnotations();

		presentationManager.ClearAllSlides();

		markManager.ClearAllMarks();

		

		// Becomes true when the session or the loaded data lists extra models; it selects the tour
		// branch and the queueing at the end.
		bool isMultiModelTour = false;

		// Only set when the data's own model list replaces the session's, in which case the
		// current bundle is unloaded before queueing.
		bool needToUnloadCurrentData = false;

		

		//check for multimodels

		if (session.multiModels.Count > 0)

		{

			// Slides are added here for tours because the tour branch below does not add them
			// itself.
			isMultiModelTour = true;

			if (session.presentationSlides.Count > 0)

			{

				foreach(CSPresentationSlide slide in session.presentationSlides)

				{

					presentationManager.AddSlide(slide);

				}

			}

		}

		

		//check to see if new session

		if (sessionManager.isANewSession)

		{

			//spiff this model into the world gradually

			foreach (GameObject child in CSModelManager.children.Values)

			{

				OriginalPosition op = child.GetComponent<OriginalPosition>();

				

				if (op != null)

				{

					child.transform.position = Random.insideUnitSphere * 50.0f;

					MoveMeTo_cs mover = child.AddComponent<MoveMeTo_cs>();

					mover.approxTime = Random.Range(0.0f, 0.5f);

					mover.finalPos = op.homePosition; 



				}

				

				child.active = true;

			}

			

			// The data's model list replaces the session's list, so a new session of multi-model
			// data becomes a tour of those models.
			if (CSDataManager.currentData.multiModels.Count > 0)

			{

				session.multiModels.Clear();

				foreach (string modelName in CSDataManager.currentData.multiModels)

					session.multiModels.Add(modelName); //use this new list

				

				needToUnloadCurrentData = true;

				isMultiModelTour = true;

			}



		}

		else if ((session.presentationSlides.Count > 0) && !isMultiModelTour)

		{

			// A saved session with slides and no tour: camera first, then slides, then the slide
			// to focus.
			session.ApplyCamera();

			

			presentationManager.ClearAllSlides();

			foreach(CSPresentationSlide slide in session.presentationSlides)

			{

				presentationManager.AddSlide(slide);

			}

			

			if (sessionManager.slideToRequestOnLoad > 0)

			{

				// Focuses the requested slide only if it exists, else the first, e.g. with 3
				// slides a request of 2 focuses slide 2 and a request of 5 focuses slide 0.
				if ( presentationManager.slides.Count - 1 >= sessionManager.slideToRequestOnLoad)

				{

					LogManager.AddLogItem("Requesting slide: " + sessionManager.slideToRequestOnLoad, "Load Content");

					presentationManager.RequestFocus( presentationManager.slides[sessionManager.slideToRequestOnLoad] );

				}

				else

				{

					presentationManager.RequestFocus( presentationManager.slides[0]);

				}

					

				// Reset to -1 so the request applies only to this load; a request of 0 or less
				// skips this block and focuses slide 0.
				sessionManager.slideToRequestOnLoad = -1;

			}

			else

			{

				presentationManager.RequestFocus( presentationManager.slides[0]);

			}

			

		}

		else if ((session.presentationSlides.Count > 0) && isMultiModelTour)

		{

			//we're loading session with presentation slides, but no current model has been loaded in order to operate

			

			Transform mainCamera = MainCamera.main.transform;

			// The camera's parent transform acts as the focus point the camera is placed relative
			// to.
			Transform focus = MainCamera.main.transform.parent.transform;

			

			// The camera is set from the loaded data rather than the session, because this branch
			// takes no view from any current model.
			mainCamera.localPosition = CSDataManager.currentData.GetCameraPositon();

			mainCamera.localRotation = CSDataManager.currentData.GetCameraRotation();

			focus.position = CSDataManager.currentData.GetFocusPositon();

			focus.rotation = CSDataManager.currentData.GetFocusRotation();

			

			foreach (GameObject child in CSModelManager.children.Values)

			{

				OriginalPosition op = child.GetComponent<OriginalPosition>();

				

				if (op != null)

				{

					child.transform.position = Random.insideUnitSphere * 50.0f;

					MoveMeTo_cs mover = child.AddComponent<MoveMeTo_cs>();

					mover.approxTime = Random.Range(0.0f, 0.5f);

					mover.finalPos = op.homePosition; 



				}

				

				child.active = true;

			}

			

			

		}

		else //old session, no slides

		{

			// A saved session without slides restores each saved object state and flies in only
			// the objects the session does not mention.
			session.ApplyCamera();

			

			// Starts with every loaded object; each one covered by a saved state is removed, so
			// what remains are objects the session does not list.
			List<GameObject> unloadedObjects = new List<GameObject>();

			foreach (GameObject child in CSModelManager.children.Values)

			{

				unloadedObjects.Add (child);

			}

			

			//clearing the scene a little more carefully



			foreach(CSObjectState obState in session.objectStates)

			{

				obState.SetObjectToThisState(); //this leaves objects active or not, as the user currently has them shown

				unloadedObjects.Remove(obState.GetMyGameObject());

			}

			

			//bring in the unloaded models softly

			foreach (GameObject unloadedChild in unloadedObjects)

			{

				OriginalPosition op = unloadedChild.GetComponent<OriginalPosition>();

				

				if (op != null)

				{

					unloadedChild.transform.position = Random.insideUnitSphere * 50.0f;

					MoveMeTo_cs mover = unloadedChild.AddComponent<MoveMeTo_cs>();

					mover.approxTime = Random.Range(0.0f, 0.5f);

					mover.finalPos = op.homePosition; 



				}

				

				unloadedChild.active = true;

			}



			

			// Annotations and marks are restored only in this branch; the other branches leave
			// them cleared.
			foreach(CSAnnotation annot in session.annotations)

			{

				annotationManager.MakeAnnotation(annot);

			}

			

			foreach(CSMark mark in session.marks)

			{

				markManager.MakeMark(mark);

			}

		} //objectState whilst loading for an old model



		// Runs after every branch, so a tour is queued whether it came from the session's list or
		// from the data's list.
		if (isMultiModelTour)

		{

			if (needToUnloadCurrentData)

				CSModelManager.currentBundle.Unload (true);

			// The second argument passes whether the current bundle was just unloaded.
			StartCoroutine(multiModelManager.QueueMultiModelsToLoad(session.multiModels, needToUnloadCurrentData));

		}

		

	} //applySession

	

	/// <summary>
	/// Loads a model with no data file and builds fresh data for it with InitializeData instead of
	/// applying saved data.
	/// </summary>
	public IEnumerator LoadModelAndInitializeData(string modelName)

	{

		contentIsReady = false;

		loadStage = LoadStage.loadingModel;

		yield return new WaitForSeconds(1); //pause a sec

		

		// The scene is cleared after the one-second pause, so the old model stays visible during
		// it.
		ClearScene();

		

		

		loadStage = LoadStage.loadingModel;

		yield return null; //pause for a frame



		

		ProcessUpdate("loadSession",  1.0f, "No session to load");

		ProcessUpdate("loadData",  1.0f, "No Data to load");

		ProcessUpdate("getModel",  0.0f, "Loading model...");

		// A visible load, so the children dictionary and the tool GUI are set up before
		// InitializeData runs.
		yield return StartCoroutine(LoadModelBytes(modelName, false));
		if (loadStage == LoadStage.error) yield break;

		

		loadStage = LoadStage.applyingData;

		yield return null; //pause for a frame



		//Apply data

		ProcessUpdate("applySession",  0.5f, "Initializing data...");

		// Runs synchronously right after the model load, so the data is built from the children
		// just collected.
		CSDataManager.InitializeData();



		//we're done

		loadStage = LoadStage.finished;

		ProcessUpdate("applySession",  0.5f, "Success! Have fun!");



		loadStage = LoadStage.finished;

		yield return new WaitForSeconds(0.5f); //pause a sec

		ProcessUpdate("applySession",  1.0f, "Success! Have fun!");

		

		contentIsReady = true;

		loadStage = LoadStage.none;

			

		

		

		yield return new WaitForSeconds(0.5f); //pause a sec

		contentIsReady = true;

		loadStage = LoadStage.none;

	}

	//------------------------------------------------------------



	//-------------------------------------------------------------Private calls

	private void ClearScene()

	{

		//Clear the Data

		CSDataManager.ClearData();

		

		//Clear the old model

		foreach(GameObject child in CSModelManager.children.Values)

		{

			// Unity destroys these at the end of the frame; the dictionary itself is not cleared
			// here and is rebuilt later by LoadModelBytes.
			Destroy(child);

		}

		 

		// The root is destroyed as well, which also removes any of its remaining descendants.
		if (CSModelManager.modelRoot != null)

		{

			Destroy (CSModelManager.modelRoot);

		}

		 

		// Unload(true) also frees the assets loaded from the previous bundle so the next bundle
		// can be loaded.
		if (CSModelManager.currentBundle != null)

		{

			CSModelManager.currentBundle.Unload(true);

		}

	

		//clear language list

		LanguageManager.ResetLanguages();

		

		//Clear the slides from the previous session

		presentationManager.ClearAllSlides();



		

		// Marks are not cleared here; ApplySession clears them before restoring a session.
		annotationManager.ClearAnnotations();



		

		// Runs last, after everything above has been released.
		CleanUp();

	} //ClearScene

	

	private void CleanUp()

	{

		// Frees assets no longer referenced and then forces a garbage collection to reclaim the
		// old model's memory.
		Resources.UnloadUnusedAssets();

		System.GC.Collect();

	} //CleanUp

	//-------------------------------------------------------------------Private Call for content



	private IEnumerator LoadData(string dataName)

	{

		// Resolves the data name to a file and loads it into CSDataManager, from the web, from
		// disk, or downloaded and then saved to disk.
		errorThrown = false;

		progress = 0.0f;

		ProcessUpdate("loadData",  0.0f, "Waiting for manifest...");

		

		// Waits frame by frame for the data manifest, reporting its download as a percent in the
		// message.
		while (!DataManifest.ManifestIsReady())

		{

			int progressInInt = (int)(DataManifest.GetProgress() * 100.0f);

			string feedbackStr = "Waiting for manifest... " + progressInInt + "%";

			ProcessUpdate("loadData",  0.0f, feedbackStr);

			yield return null;

		}

		

		

	

		ProcessUpdate("loadData",  0.0f, "Resolving filename...");

		string filename = DataManifest.GetFilename(dataName); 

		

		yield return null;

		

		// An empty result means the manifest has no entry for this name; the load stops with
		// loadStage set to error and ProcessError raised.
		if (filename == string.Empty)

		{

			Debug.Log("Could not get filename from data manifest");

			errorMessage = "Could not get filename";

			

			LogManager.AddError("Could not get filename from data manifest for " + dataName, "LoadContents/LoadData");

			loadStage = LoadStage.error; 

			ProcessError("loadData", "Could not get filename from data manifest for " + dataName);

			yield break;

		}

		

		// The manifest gives the bare name and the extension is added here, e.g. a name "heart"
		// gives "heart.csData".
		filename = filename + ".csData";



		// The web build fetches from the distribution URL under cs_data; other builds try the
		// local data folder first.
		if (PathManager.webPlayer)

		{

			//Load from web

			string url = PathManager.distributionURL + "/cs_data/" + filename;

			LogManager.AddLogItem("Downloading " + url, "LoadContents/LoadData");

			StartCoroutine(CSDataManager.LoadDataFromWeb(url));

			// Gives the download coroutine a frame before its flags are polled below.
			yield return null; //gets us into the loop

			// Polls the manager's flags each frame; its error flag ends the load with its error
			// message.
			while (!CSDataManager.dataIsReady)

			{

				if (CSDataManager.errorThrown)

				{

					Debug.Log ("Downloading error");

					loadStage = LoadStage.error;

					errorMessage = CSDataManager.errorMessage;



					ProcessError("loadData", errorMessage);

					yield break;

				}

				

				currentAction = "Downloading from web...";

				ProcessUpdate("loadData",  CSDataManager.progress, currentAction);

				yield return null;

			} //while not ready

		} //if webPlayer

		else

		{

			

			string pathTodataFile = PathManager.pathToData + PathManager.pathSlash + filename;

			LogManager.AddLogItem("Loading " + pathTodataFile, "LoadContents/LoadData");



			// A local file is loaded synchronously, so no waiting loop is needed on this path.
			if (System.IO.File.Exists(pathTodataFile))

			{

				//load the file

				CSDataManager.LoadDataFromFile(pathTodataFile);

				ProcessUpdate("loadData", 0.5f, "Loading local file...");

			}

			else

			{

				//not a local file; need to download

				LogManager.AddWarning("File is not local. Trying to download", "LoadContents/LoadData");

				//Load from web

				string url = PathManager.distributionURL + "/cs_data/" + filename;

				LogManager.AddLogItem("Downloading " + url, "LoadContents/LoadData");

				// A missing local file is downloaded from the same web path and then saved to
				// pathTodataFile, so the next run finds it on disk.
				StartCoroutine(CSDataManager.LoadDataFromWeb(url));

				yield return null; //gets us into the loop

				while (!CSDataManager.dataIsReady)

				{

					if (CSDataManager.errorThrown)

					{

						Debug.Log ("Downloading error");

						loadStage = LoadStage.error;

						errorMessage = CSDataManager.errorMessage;



						ProcessError("loadData", errorMessage);

						yield break;

					}

					

					progress = CSDataManager.progress;

					ProcessUpdate("loadData", CSDataManager.progress, "Downloading from web...");

					yield return null;

				} //while not ready

				

				//save it

				CSDataManager.SaveData(pathTodataFile, false);

				ProcessUpdate("loadData", 0.95f, "Saving data file locally...");

				yield return null;

				

			} //related to else for local vs. web file 

			

		}

		

		// Reached only when the data is ready on every path, since each failure exits with yield
		// break first.
		progress = 1.0f;

		ProcessUpdate("loadData", 1.0f, "Data loaded sucessfully!");

		yield return null;

			

		

	} //LoadData

	

	/// <summary>
	/// Web-only variant of LoadData that downloads the given URL directly, with no manifest lookup
	/// and no local copy.
	/// </summary>
	private IEnumerator LoadData_SafariUrl(string dataUrl)

	{

		errorThrown = false;

		progress = 0.0f;

		

		//target the url for our files

		string url = dataUrl;

		LogManager.AddLogItem("Downloading " + url, "LoadContents/LoadData_SafariUrl");

		StartCoroutine(CSDataManager.LoadDataFromWeb(url));

		yield return null; //gets us into the loop

		// Same polling as LoadData: the manager's error flag ends the load, otherwise progress is
		// reported each frame.
		while (!CSDataManager.dataIsReady)

		{

			if (CSDataManager.errorThrown)

			{

				Debug.Log ("Downloading error");

				loadStage = LoadStage.error;

				errorMessage = CSDataManager.errorMessage;



				ProcessError("loadData", errorMessage);

				yield break;

			}

			

			currentAction = "Downloading from web...";

			ProcessUpdate("loadData",  CSDataManager.progress, currentAction);

			yield return null;

		} //while not ready

		

		

		progress = 1.0f;

		ProcessUpdate("loadData", 1.0f, "Data loaded sucessfully!");

		yield return null;

			

		

	} //LoadData_SafariUrl

	

	/// <summary>
	/// Fetches the model's asset bundle bytes, turns them into a bundle, instantiates it and fills
	/// CSModelManager.children; hidden selects a background load that skips all GUI changes.
	/// </summary>
	private IEnumerator LoadModelBytes(string modelName, bool hidden)

	{

		errorThrown = false;

		progress = 0.0f;

		LogManager.AddLogItem("Requesting Asset Bytes for " + modelName, "LoadContents/LoadModel");



		//model manifest should already be loaded, but double check

		//stay here until manifest is ready

		while (!ModelManifest.ManifestIsReady())

		{

			// The manifest should already be loaded, but the load waits here in case it is not,
			// showing its progress as a percent.
			int progressInInt = (int)(ModelManifest.GetProgress() * 100.0f);

			string feedbackStr = "Waiting for manifest... " + progressInInt + "%";

			ProcessUpdate("getModel",  0.0f, feedbackStr);

			yield return null;

		}

		

		

		

		

		

		// Both sources run as separate coroutines that share CSModelManager's bundleIsReady and
		// errorThrown flags, which are polled below.
		if (PathManager.webPlayer)

		{

			//load the asset bundle bytes from Web

			StartCoroutine(CSModelManager.LoadAssetBundleBytesFromWeb(modelName));

		}

		else

		{

			//load the asset bundle bytes from dir

			StartCoroutine(CSModelManager.LoadLocalAssetBundleBytes(modelName));

		}

		

		yield return null; //needed to get into the loop

		while(!CSModelManager.bundleIsReady)

		{

			if (CSModelManager.errorThrown)

			{

				Debug.Log ("Get Bundle failed");

				loadStage = LoadStage.error;

				ProcessError("getModel", "Failed to get asset bundle");

				yield break;

			}

			

			// The local progress field keeps 90% of the byte progress while the event receives the
			// raw value, e.g. 0.8 stores 0.72 and reports 0.8.
			progress = CSModelManager.progress * 0.9f;

			ProcessUpdate("getModel", CSModelManager.progress, "Gathering asset bundle bytes...");

			yield return null;

		}

		

		// Swapping stays off from here until the hidden loader turns it back on, or until decoding
		// fails below.
		if (hidden)

			multiModelManager.allowModelSwapping = false;

		

		ProcessUpdate("getModel", 1.0f, "Success!");

		yield return null;



		ProcessUpdate("loadModel", 0.5f, "Decrypting asset bundle...");

		// Decoding reuses the bundleIsReady flag, so the wait loop below again polls it until the
		// bundle exists.
		StartCoroutine(CSModelManager.MakeBytesIntoAssetBundle(modelName));

		

		yield return null; //needed to get into the loop

		while(!CSModelManager.bundleIsReady)

		{

			if (CSModelManager.errorThrown)

			{

				Debug.Log ("Make Bytes into Bundle failed");
				ProcessError("loadModel", "Failed to make the asset bundle");
				// A failed hidden load turns swapping back on here, since the hidden loader stops
				// before it would re-enable it.
				if (hidden)
					multiModelManager.allowModelSwapping = true;

				loadStage = LoadStage.error;

				yield break;

			}

			

			ProcessUpdate("loadModel", 0.5f, "Decrypting asset bundle...");

			yield return null;

		}

		

		ProcessUpdate("loadModel", 0.5f, "Instantiating game object...");

		yield return null;

		

		// Instantiates the bundle's main asset as the new model root; CSModelManager.modelRoot
		// then points to it.
		CSModelManager.modelRoot = Instantiate(CSModelManager.currentBundle.mainAsset) as GameObject;

		

		// The shown model's dictionary is copied before being cleared, so the hidden loader can
		// restore it.
		if (hidden)

		{

			childrenBackup.Clear();

			

			foreach (KeyValuePair<string, GameObject> pair in CSModelManager.children)

			{

				childrenBackup.Add(pair.Key, pair.Value);

			}

		}

		

		CSModelManager.children.Clear();

		

		List<GameObject> uniqueGOs = new List<GameObject>();

		

		

		// Visible loads collect every descendant that has a MeshRenderer, not only direct
		// children.
		if (!hidden)

		{

		MeshRenderer[] renderers = CSModelManager.modelRoot.GetComponentsInChildren<MeshRenderer>();

		foreach(MeshRenderer renderer in renderers)

		{

			GameObject childGO = renderer.gameObject;

			

			CSModelParameters modelParameters = childGO.transform.GetComponent<CSModelParameters>();



			if (modelParameters != null)

			{

				 // Reference objects are skipped before being turned off, so they stay active and
				 // are never added to the dictionary.
				 if (modelParameters.isReferenceObject)

				{

					continue;

				}

			}

			

			if (uniqueGOs.Contains(childGO))

			{

				continue;

			}

			

			uniqueGOs.Add(childGO);



		

			

			// Objects stay inactive until the session or a fly-in activates them.
			childGO.active = false; //make them all invisible at first for one frame

			

			// Nested objects are moved directly under the root, which flattens the hierarchy so
			// each piece can be handled on its own.
			if ((childGO.transform.parent != CSModelManager.modelRoot.transform))

			{

				childGO.transform.parent = CSModelManager.modelRoot.transform;

			}

			

			// Keyed by object name; Dictionary.Add throws if two different objects share a name.
			CSModelManager.children.Add(childGO.name, childGO);

		}

			

		

			LogManager.AddLogItem(modelName + " loaded with " + CSModelManager.children.Count + " objects", "LoadContent/LoadModelBytes");



			ConfigureSim();

		}

		else

		{

			//hidden, manually configure to not break the renderers

			foreach(Transform child in CSModelManager.modelRoot.transform)

			{

				// The hidden path looks only at direct children of the root.
				if (child.gameObject == null)

				{

					continue;

				}

				

				if (uniqueGOs.Contains(child.gameObject))

				{

					continue;

				}

				

				MeshRenderer rend = child.gameObject.GetComponent<MeshRenderer>();

				

				// A direct child without a MeshRenderer is switched off together with its whole
				// subtree and left out.
				if( rend == null )

				{

					child.gameObject.SetActiveRecursively(false);

					continue;

				}

				

				uniqueGOs.Add(child.gameObject);

				

				// Here the object is turned off before the reference check, so reference objects
				// stay inactive and unlisted.
				child.gameObject.active = false; //make them all invisible at first for one frame

				

				CSModelParameters modelParameters = child.gameObject.transform.GetComponent<CSModelParameters>();



				if (modelParameters != null)

				{

					 if (modelParameters.isReferenceObject)

					{

						continue;

					}

				}

			

				

				if ((child.gameObject.transform.parent != CSModelManager.modelRoot.transform))

				{

					child.gameObject.transform.parent = CSModelManager.modelRoot.transform;

				}

				

				CSModelManager.children.Add(child.gameObject.name, child.gameObject);

			}

			

			LogManager.AddLogItem(modelName + " loaded in the background with " + CSModelManager.children.Count + " objects", "LoadContent/LoadModelBytes");

		}

		

		// Rigged animation takes precedence over mesh morph when both are on the root; with
		// neither the dock is hidden.
		if (!hidden)

		{

			CSAnimationManager_Rigged skinnedAnimation = CSModelManager.modelRoot.GetComponent<CSAnimationManager_Rigged>();

			CSAnimationManager_MeshMorph meshMorph = CSModelManager.modelRoot.GetComponent<CSAnimationManager_MeshMorph>();



			if (skinnedAnimation != null)

			{

				lowerRightDock.ShowSkinnedAnimationInterface();

			}

			else if (meshMorph != null)

			{

				lowerRightDock.ShowMeshMorphInterface();

			}

			else

			{

				lowerRightDock.HideDock();

			}

		}

		

		ProcessUpdate("loadModel", 1.0f, "Model Loaded!");

		yield return null;



  	} //LoadModelBytes

	

	/// <summary>
	/// URL variant of the visible branch of LoadModelBytes: no manifest wait, no hidden handling,
	/// and the model name comes from the current session.
	/// </summary>
	private IEnumerator LoadModelBytes_SafariUrl(string modelUrl)

	{

		errorThrown = false;

		progress = 0.0f;

		LogManager.AddLogItem("Requesting Asset Bytes for " + modelUrl, "LoadContents/LoadModelBytes_SafariUrl");

		



		//load the asset bundle bytes from Web

		StartCoroutine(CSModelManager.LoadAssetBundleBytesFromWeb_Url(modelUrl));

		

		

		yield return null; //needed to get into the loop

		while(!CSModelManager.bundleIsReady)

		{

			if (CSModelManager.errorThrown)

			{

				Debug.Log ("Get Bundle failed");

				loadStage = LoadStage.error;

				ProcessError("getModel", "Failed to get asset bundle");

				yield break;

			}

			

			progress = CSModelManager.progress * 0.9f;

			ProcessUpdate("getModel", CSModelManager.progress, "Gathering asset bundle bytes...");

			yield return null;

		}

		

		ProcessUpdate("getModel", 1.0f, "Success!");

		yield return null;







		ProcessUpdate("loadModel", 0.5f, "Decrypting asset bundle...");

		// The model name passed here comes from the session's data file name, which the data
		// download must already have set.
		StartCoroutine(CSModelManager.MakeBytesIntoAssetBundle( DataManifest.GetModelName(sessionManager.currentSession.dataFileName)));

		



		yield return null; //needed to get into the loop

		while(!CSModelManager.bundleIsReady)

		{

			if (CSModelManager.errorThrown)

			{

				Debug.Log ("Make Bytes into Bundle failed");
				ProcessError("loadModel", "Failed to make the asset bundle");

				loadStage = LoadStage.error;

				yield break;

			}

			

			ProcessUpdate("loadModel", 0.5f, "Decrypting asset bundle...");

			yield return null;

		}

		

		

		ProcessUpdate("loadModel", 0.5f, "Instantiating game object...");

		yield return null;

		

		// From here the steps match the visible branch of LoadModelBytes, except that nested
		// reference objects are skipped the same way.
		CSModelManager.modelRoot = Instantiate(CSModelManager.currentBundle.mainAsset) as GameObject;

		



		CSModelManager.children.Clear();

		

		List<GameObject> uniqueGOs = new List<GameObject>();

		MeshRenderer[] renderers = CSModelManager.modelRoot.GetComponentsInChildren<MeshRenderer>();

		foreach(MeshRenderer renderer in renderers)

		{

			GameObject childGO = renderer.gameObject;

			

			CSModelParameters modelParameters = childGO.transform.GetComponent<CSModelParameters>();



			if (modelParameters != null)

			{

				 if (modelParameters.isReferenceObject)

				{

					continue;

				}

			}

			

			if (uniqueGOs.Contains(childGO))

			{

				continue;

			}

			

			uniqueGOs.Add(childGO);



			

			childGO.active = false; //turn everything off for one frame: activate() based

			

			if ((childGO.transform.parent != CSModelManager.modelRoot.transform))

			{

				childGO.transform.parent = CSModelManager.modelRoot.transform;

			}

			

			CSModelManager.children.Add(childGO.name, childGO);

		}

		

		

		LogManager.AddLogItem(sessionManager.currentSession.dataFileName + " loaded with " + CSModelManager.children.Count + " objects", "LoadContent/LoadModelBytes_SafariUrl");



		// Tool and dock setup run after the children dictionary is filled, as in LoadModelBytes.
		ConfigureSim();



		CSAnimationManager_Rigged skinnedAnimation = CSModelManager.modelRoot.GetComponent<CSAnimationManager_Rigged>();

		CSAnimationManager_MeshMorph meshMorph = CSModelManager.modelRoot.GetComponent<CSAnimationManager_MeshMorph>();



		if (skinnedAnimation != null)

		{

			lowerRightDock.ShowSkinnedAnimationInterface();

		}

		else if (meshMorph != null)

		{

			lowerRightDock.ShowMeshMorphInterface();

		}

		else

		{

			lowerRightDock.HideDock();

		}



		ProcessUpdate("loadModel", 1.0f, "Model Loaded!");

		yield return null;

		

  	} //LoadModelBytes_SafariUrl

	

	

	//INSERTED CODE

	private void ConfigureSim()

	{



		

		// Configures the GUI for the new model from components on its root: the animation dock
		// first, then tool, presenter and save settings from CSModelParameters.
		CSAnimationManager_Rigged skinnedAnimation = CSModelManager.modelRoot.GetComponent<CSAnimationManager_Rigged>();

		CSAnimationManager_MeshMorph meshMorph = CSModelManager.modelRoot.GetComponent<CSAnimationManager_MeshMorph>();



		if (skinnedAnimation != null)

		{

			lowerRightDock.ShowSkinnedAnimationInterface();

		}

		else if (meshMorph != null)

		{

			lowerRightDock.ShowMeshMorphInterface();

		}

		else

		{

			lowerRightDock.HideDock();

		}





		// Without parameters every tool group is shown and saving is enabled.
		CSModelParameters modelParameters = CSModelManager.modelRoot.GetComponent<CSModelParameters>();

		if( modelParameters != null)

		{

			if (modelParameters.disableDissectTools)

			{

				toolManager.DissectButtonsHidden(true);

			}

			else

			{

				toolManager.DissectButtonsHidden(false);

			}

			

			if (modelParameters.disableLabelTools)

			{

				toolManager.LabelButtonsHidden(true);

			}

			else

			{

				toolManager.LabelButtonsHidden(false);

			}

			

			// Turning the presenter off sets the flag directly, while leaving it on hands the GUI
			// state over to HandleGUIStates.
			if (modelParameters.disablePresenter)

			{

				presentationManager.presenterIsEnabled = false;

			}

			else

			{

				globalsVariables.HandleGUIStates();

			}

			

			// The save setting is written on both sides so a previous model's setting does not
			// carry over.
			if (modelParameters.disableSave)

			{

				sessionManagerGUI.saveSessionIsEnabled = false;

			}

			else

			{

				sessionManagerGUI.saveSessionIsEnabled = true;

			}

			

			// Runs after the group hiding above, so a named tool is shown even when its group was
			// just hidden.
			foreach(string forceTool in modelParameters.forceToolsOn)

			{

				toolManager.SpecificToolHidden(forceTool, false);

			}

			

			

		}

		else 

		{

			toolManager.DissectButtonsHidden(false);

			toolManager.LabelButtonsHidden(false);

			globalsVariables.HandleGUIStates();

			sessionManagerGUI.saveSessionIsEnabled = true;

		}

		



	} //ConfigureSim

	//EOF INSERT

	

	

	public void SetProcessUpdate(string process, float progress, string message)

	{

		// Lets other classes raise this class's update event, since a C# event can only be invoked
		// from within the class that declares it.
		ProcessUpdate(process, progress, message);

	} //SetProcessUpdate

	

	

} //LoadContent 
