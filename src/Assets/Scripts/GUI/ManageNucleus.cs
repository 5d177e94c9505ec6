/*
 * Builds an atom out of child spheres. Protons and neutrons form a small random cluster, and
 * electrons sit on flat rings, one ring per shell. MakeAtom picks the isotope and adds the
 * spheres, and each sphere fades in through its own FadeAtomicBit. FadeAndDelete fades every child
 * out and then destroys the atom's object once the fade time has passed.
 */
using UnityEngine;
using System.Collections;

public class ManageNucleus : MonoBehaviour
{
	public ChemisrtyElements.Element myElement;
	public int atomicWeight;
	public int protonCount;
	public int ionization;

	public void MakeAtom(ChemisrtyElements.Element element, float fadeTime)
	{
		myElement = element;
		protonCount = element.atomicNumber;

		//The most common isotope: the one nearest the standard atomic weight
		foreach(int weight in element.GetCommonIsotopes().Keys)
		{
			// Keeps the isotope key closest to the element's standard atomic weight. The zero
			// check accepts the first key, and on a tie the earlier key stays.
			if(atomicWeight == 0 || Mathf.Abs(weight - element.atomicWeight) < Mathf.Abs(atomicWeight - element.atomicWeight))
				atomicWeight = weight;
		}

		for(int i = 0; i < protonCount; i++)
			AddBit("Proton", Random.insideUnitSphere * 0.3f, 0.25f, new Color(0.9f, 0.2f, 0.2f), fadeTime);

		// Neutrons fill the gap from the proton count up to the chosen weight. None are added when
		// the weight is not above the proton count.
		for(int i = protonCount; i < atomicWeight; i++)
			AddBit("Neutron", Random.insideUnitSphere * 0.3f, 0.25f, new Color(0.6f, 0.6f, 0.6f), fadeTime);

		// Shell n holds 2n² electrons, and its ring radius is 0.6n + 0.4. Spacing uses the shell's
		// full capacity rather than the electrons actually on it. With 10 electrons, 2 sit on
		// shell 1 at radius 1.0 and 8 on shell 2 at radius 1.6, 45° apart. Ionization lowers the
		// electron count.
		int shell = 1, inShell = 0;
		for(int i = 0; i < protonCount - ionization; i++)
		{
			if(inShell == 2 * shell * shell)
			{
				shell++;
				inShell = 0;
			}
			float angle = inShell * 2f * Mathf.PI / (2 * shell * shell);
			AddBit("Electron", new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * (0.6f * shell + 0.4f), 0.1f, myElement.color, fadeTime);
			inShell++;
		}
	}

	private void AddBit(string bitName, Vector3 localPos, float size, Color color, float fadeTime)
	{
		GameObject bit = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		bit.name = bitName;
		bit.transform.parent = transform;
		bit.transform.localPosition = localPos;
		bit.transform.localScale = Vector3.one * size;
		bit.renderer.material.color = color;

		FadeAtomicBit fade = bit.AddComponent<FadeAtomicBit>();
		// The sphere starts hidden and fades in over fadeTime, driven by a coroutine that runs on
		// this nucleus.
		fade.HideInstantly();
		StartCoroutine(fade.FadeIn(fadeTime));
	}

	public IEnumerator FadeAndDelete(float fadeTime)
	{
		foreach(FadeAtomicBit bit in GetComponentsInChildren<FadeAtomicBit>())
			StartCoroutine(bit.FadeOut(fadeTime));

		yield return new WaitForSeconds(fadeTime);

		Destroy(gameObject);
	}
}
