/*
 * Captures a part's name, world position, rotation, active flag and Appearance opacity. It puts
 * them back on the part of the same name in CSModelManager.children.
 */
using UnityEngine;

public class CSObjectState
{
	public string objectName = string.Empty;
	public Vector3 position;
	public Quaternion rotation = Quaternion.identity;
	public bool active = true;
	public float opacity = 1;

	/// <summary>
	/// XmlSerializer needs a parameterless constructor to read these states from session XML.
	/// </summary>
	public CSObjectState()
	{
	}

	public CSObjectState(GameObject go)
	{
		objectName = go.name;
		position = go.transform.position;
		rotation = go.transform.rotation;
		active = go.active;
		Appearance appearance = go.GetComponent<Appearance>();
		// Without an Appearance, opacity stays at 1.
		if(appearance != null) opacity = appearance.opacity;
	}

	public GameObject GetMyGameObject()
	{
		GameObject go = null;
		CSModelManager.children.TryGetValue(objectName, out go);
		return go;
	}

	public void SetObjectToThisState()
	{
		GameObject go = GetMyGameObject();
		// A name that is no longer among the loaded parts is skipped without error.
		if(go == null) return;
		go.transform.position = position;
		go.transform.rotation = rotation;
		go.active = active;
		Appearance appearance = go.GetComponent<Appearance>();
		if(appearance != null) appearance.opacity = opacity;
	}
}
