/*
 * Holds the current model data as static state. It loads the data from a file or URL, saves it, or
 * builds fresh data from the loaded model parts. Loads report through the dataIsReady,
 * errorThrown, errorMessage and progress fields, which callers poll. The web load is a coroutine
 * and must run to completion. ApplyData puts the data onto the model parts by adding position,
 * appearance, label and tag components, and it can also place the camera.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml.Serialization;

public static class CSDataManager
{
	public static CSData currentData = new CSData();
	public static string currentDataName = string.Empty;
	public static bool dataIsReady = false;
	public static bool errorThrown = false;
	public static string errorMessage = string.Empty;
	public static float progress = 0;

	/// <summary>
	/// A single serializer is shared by every read and write.
	/// </summary>
	static XmlSerializer serializer = new XmlSerializer(typeof(CSData));

	public static void LoadDataFromFile(string path)
	{
		dataIsReady = false;
		errorThrown = false;
		try
		{
			// Read sets progress and dataIsReady only after parsing succeeds. On failure,
			// currentData keeps its previous value.
			Read(File.ReadAllBytes(path));
		}
		catch (System.Exception e)
		{
			Fail(path + ": " + e.Message);
		}
	}

	public static IEnumerator LoadDataFromWeb(string url)
	{
		dataIsReady = false;
		errorThrown = false;
		progress = 0;
		WWW www = new WWW(url);
		// progress follows the download. A request error is reported, and the method stops before
		// any parse is tried.
		while (!www.isDone)
		{
			progress = www.progress;
			yield return null;
		}
		if (!string.IsNullOrEmpty(www.error))
		{
			Fail(url + ": " + www.error);
			yield break;
		}
		try
		{
			Read(www.bytes);
		}
		catch (System.Exception e)
		{
			Fail(url + ": " + e.Message);
		}
	}

	static void Read(byte[] bytes)
	{
		currentData = serializer.Deserialize(new MemoryStream(bytes)) as CSData;
		progress = 1;
		dataIsReady = true;
	}

	static void Fail(string message)
	{
		errorThrown = true;
		errorMessage = message;
		LogManager.AddError(message, "CSDataManager");
	}

	public static void SaveData(string path, bool overwrite)
	{
		// An existing file is left alone unless overwrite is set. StreamWriter then replaces the
		// file's contents.
		if (File.Exists(path) && !overwrite)
			return;
		using (StreamWriter writer = new StreamWriter(path))
			serializer.Serialize(writer, currentData);
	}

	public static void ClearData()
	{
		currentData = new CSData();
		currentDataName = string.Empty;
		dataIsReady = false;
	}

	public static void InitializeData()
	{
		currentData = new CSData();
		Vector3 centre = Vector3.zero;
		// Each part gets an entry with its name and current colour. The focus goes to the mean of
		// the parts' positions: parts at x = 0 and x = 4 put it at x = 2. With no parts, the focus
		// stays at the origin.
		foreach (GameObject child in CSModelManager.children.Values)
		{
			CSData.Part part = new CSData.Part();
			part.name = child.name;
			part.colour = child.renderer.material.color;
			currentData.parts.Add(part);
			centre += child.transform.position;
		}
		if (currentData.parts.Count > 0)
			centre = centre * (1.0f / currentData.parts.Count);
		Transform cam = MainCamera.main.transform;
		currentData.cameraPosition = cam.localPosition;
		currentData.cameraRotation = cam.localRotation;
		currentData.focusPosition = centre;
		currentData.focusRotation = cam.parent.rotation;
		// The camera keeps its current local offset while the focus moves to the centre, so the
		// view shifts with it.
		ApplyData(false);
		foreach (GameObject child in CSModelManager.children.Values)
			child.active = true;
	}

	public static void ApplyData(bool hidden)
	{
		foreach (GameObject child in CSModelManager.children.Values)
		{
			CSData.Part part = currentData.GetPart(child.name);
			// A part missing from the data gets default settings and keeps its own colour.
			if (part == null)
				part = new CSData.Part();
			else
				child.renderer.material.color = part.colour;
			// The home position and rotation are taken from where the part is now, before the
			// camera is placed.
			OriginalPosition op = child.AddComponent<OriginalPosition>();
			op.homePosition = child.transform.position;
			op.homeQuaternion = child.transform.rotation;
			child.AddComponent<Appearance>();
			ObjectLabel label = child.AddComponent<ObjectLabel>();
			// Labels are chosen in this order: the translation frame, then the part's stored
			// label, then the object's name.
			if (!label.SetLabelFromTranslationFrame(part.frame))
			{
				if (part.label == string.Empty)
					label.SetLabelFromGOName();
				else
					label.defaultLabel = part.label;
			}
			child.AddComponent<Tags>().myTags.AddRange(part.tags);
		}
		// With hidden set, the camera is not moved.
		if (!hidden)
			SetCameraFocus_cs.PlaceCamera(currentData.cameraPosition, currentData.cameraRotation, currentData.focusPosition, currentData.focusRotation);
	}
}
