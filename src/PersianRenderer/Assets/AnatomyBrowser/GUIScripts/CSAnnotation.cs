/*
 * An annotation: a text and the world position where AnnotationManager draws it.
 */
using UnityEngine;

public class CSAnnotation
{
	public string text = string.Empty;
	public Vector3 position;
}
