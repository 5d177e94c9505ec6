/*
 * Remembers several loaded models side by side, keyed by data name. Each entry is a snapshot of
 * CSModelManager's root and child map plus CSDataManager's current data. QueueMultiModelsToLoad
 * waits until loadContent reports contentIsReady and can first record the current model. It then
 * loads each named data file one after another through LoadContent. After each load it sets the
 * static root and current data back to what they were before that load. ClearAll destroys every
 * stored root except the one CSModelManager still points at, then empties the table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MultiModelManager : MonoBehaviour
{
	public class ModelState
	{
		public GameObject modelRoot;
		public Dictionary<string, GameObject> children;
		public CSData data;
	}

	public bool multiModelsLoaded = false;
	public Dictionary<string, ModelState> modelStates = new Dictionary<string, ModelState>();
	public bool allowModelSwapping = false;

	LoadContent loadContent;

	void Awake()
	{
		loadContent = FindObjectOfType(typeof(LoadContent)) as LoadContent;
	}

	public void ClearAll()
	{
		foreach (ModelState state in modelStates.Values)
		{
			// The root that CSModelManager still points at is left alive. Destroying it would take
			// away the model that the static field refers to.
			if (state.modelRoot != CSModelManager.modelRoot)
				Destroy(state.modelRoot);
		}
		modelStates.Clear();
		multiModelsLoaded = false;
	}

	public void AddCurrentModel()
	{
		AddCurrentHiddenModel(CSDataManager.currentDataName);
	}

	public void AddCurrentHiddenModel(string dataName)
	{
		ModelState state = new ModelState();
		state.modelRoot = CSModelManager.modelRoot;
		// Copies the child map, so later changes to CSModelManager.children do not alter this
		// stored snapshot.
		state.children = new Dictionary<string, GameObject>(CSModelManager.children);
		state.data = CSDataManager.currentData;
		// Assigning through the indexer replaces an earlier state with the same name, where Add
		// would throw.
		modelStates[dataName] = state;
		multiModelsLoaded = true;
	}

	public void FadeCurrentModelOut()
	{
		foreach (GameObject child in CSModelManager.children.Values)
		{
			Appearance appearance = child.GetComponent<Appearance>();
			// Only active children that have an Appearance fade. Each fade coroutine is started on
			// that child's Appearance, not on this manager.
			if (appearance != null && child.active)
				appearance.StartCoroutine(appearance.FadeToHidden());
		}
	}

	public IEnumerator QueueMultiModelsToLoad(List<string> dataNames, bool addCurrent)
	{
		// Polls once per frame until the loader is ready. loadContent is looked up in Awake, so
		// this must not start before Awake has run.
		while (!loadContent.contentIsReady)
			yield return null;
		if (addCurrent)
			AddCurrentModel();
		foreach (string dataName in dataNames)
		{
			// Saves the statics before each load and writes them back after it. Whatever the load
			// assigns to CSModelManager.modelRoot and CSDataManager.currentData is undone, but
			// CSModelManager.children is not restored here.
			GameObject currentRoot = CSModelManager.modelRoot;
			CSData currentData = CSDataManager.currentData;
			// Yielding the started coroutine waits for the whole load, so the files load strictly
			// one at a time in list order.
			yield return StartCoroutine(loadContent.LoadContentFromDatafile_MultiModel_Hidden(dataName));
			CSModelManager.modelRoot = currentRoot;
			CSDataManager.currentData = currentData;
		}
	}
}
