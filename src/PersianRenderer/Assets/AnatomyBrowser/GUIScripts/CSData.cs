/*
 * The XML data for a model: the starting camera and focus placement, extra model names, and
 * per-part settings looked up by part name.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSData
{
	public Vector3 cameraPosition;
	public Quaternion cameraRotation = Quaternion.identity;
	public Vector3 focusPosition;
	public Quaternion focusRotation = Quaternion.identity;
	public List<string> multiModels = new List<string>();
	public List<Part> parts = new List<Part>();

	public class Part
	{
		public string name;
		/// <summary>
		/// Defaults to -1. ApplyData passes it to SetLabelFromTranslationFrame, and falls back to
		/// label or the object's own name when that call returns false.
		/// </summary>
		public int frame = -1;
		public string label = string.Empty;
		public List<string> tags = new List<string>();
		public Color colour = Color.white;
	}

	public Vector3 GetCameraPositon() { return cameraPosition; }
	public Vector3 GetFocusPositon() { return focusPosition; }
	public Quaternion GetCameraRotation() { return cameraRotation; }
	public Quaternion GetFocusRotation() { return focusRotation; }

	public Part GetPart(string partName)
	{
		// A linear search: the first part with the name wins, and null comes back when none
		// matches.
		foreach (Part part in parts)
		{
			if (part.name == partName)
				return part;
		}
		return null;
	}
}
