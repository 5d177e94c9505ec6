/*
 * Keeps marks and the scene objects that stand for them in two parallel lists. MakeMark creates a
 * GameObject tagged "Mark" at the mark's position, gives it a 0.2-unit box collider and appends
 * both. ClearAllMarks destroys the objects and empties both lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarkManager : MonoBehaviour
{
	public List<CSMark> marks = new List<CSMark>();
	List<GameObject> markObjects = new List<GameObject>();

	public void ClearAllMarks()
	{
		foreach (GameObject markObject in markObjects)
			Destroy(markObject);
		markObjects.Clear();
		marks.Clear();
	}

	public void MakeMark(CSMark mark)
	{
		GameObject markObject = new GameObject("Mark");
		markObject.tag = "Mark";
		markObject.transform.position = mark.position;
		markObject.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
		markObjects.Add(markObject);
		// The two lists stay index-aligned only while marks are added through this method. A
		// CSMark put straight into the public list gets no object.
		marks.Add(mark);
	}
}
