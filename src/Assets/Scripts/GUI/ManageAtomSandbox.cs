/*
 * Keeps the list of atoms shown in the sandbox. Each atom is built from the element lookup and
 * laid out along the x axis. All atoms can be faded out together, and the camera focus can be slid
 * onto a chosen atom.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ManageAtomSandbox : MonoBehaviour
{
	public List<ManageNucleus> currentAtoms = new List<ManageNucleus>();
	public float fadeTime = 0.5f;

	private void Start()
	{
		(GetComponent<AtomicSandboxMasterGUI>()).MoveGUIToShown();
	}

	public void AddAnAtom(int atomicNumber)
	{
		ChemisrtyElements.Element element = ChemisrtyElements.elementLookup[atomicNumber];

		GameObject atom = new GameObject(element.elementName);
		// Atoms sit 4 units apart in the order they were added, so the third atom goes to x = 8.
		atom.transform.position = new Vector3(currentAtoms.Count * 4f, 0, 0);

		ManageNucleus nucleus = atom.AddComponent<ManageNucleus>();
		nucleus.MakeAtom(element, fadeTime);
		currentAtoms.Add(nucleus);
	}

	public void DeleteAllAtoms()
	{
		foreach(ManageNucleus atom in currentAtoms)
			atom.StartCoroutine(atom.FadeAndDelete(fadeTime));

		// The list is emptied at once while each atom fades on its own coroutine, so the next atom
		// added starts again at x = 0.
		currentAtoms.Clear();
	}

	public IEnumerator FocusOnAtom(ManageNucleus atom)
	{
		Transform focus = (FindObjectOfType(typeof(SetCameraFocus_cs)) as SetCameraFocus_cs).transform;
		Vector3 start = focus.position;
		Vector3 target = atom.transform.position;
		float totalTime = .5f;
		float deltaTime = 0;

		// Moves the focus over half a second of frame time. The final assignment puts it exactly
		// on the atom, because the last fraction computed in the loop stays below 1.
		while(deltaTime < totalTime)
		{
			focus.position = Vector3.Lerp(start, target, deltaTime / totalTime);
			yield return null;
			deltaTime += Time.deltaTime;
		}

		focus.position = target;
	}
}
