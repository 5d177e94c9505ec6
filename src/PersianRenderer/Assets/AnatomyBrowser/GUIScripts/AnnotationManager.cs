/*
 * Keeps a list of annotations and draws each one's text at its world position on every GUI pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnnotationManager : MonoBehaviour
{
	public List<CSAnnotation> annotations = new List<CSAnnotation>();

	public void ClearAnnotations()
	{
		annotations.Clear();
	}

	public void MakeAnnotation(CSAnnotation annotation)
	{
		annotations.Add(annotation);
	}

	void OnGUI()
	{
		foreach (CSAnnotation annotation in annotations)
		{
			Vector3 screenPoint = MainCamera.main.WorldToScreenPoint(annotation.position);
			// Points behind the camera have z of zero or less and are skipped. Screen y is flipped
			// because GUI y runs down from the top.
			if (screenPoint.z > 0)
				GUI.Label(new Rect(screenPoint.x, Screen.height - screenPoint.y, 200, 20), annotation.text);
		}
	}
}
