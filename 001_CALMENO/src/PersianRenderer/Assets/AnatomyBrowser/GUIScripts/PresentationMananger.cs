using UnityEngine;
using System.Collections.Generic;

public class PresentationMananger : MonoBehaviour
{
	public List<CSPresentationSlide> slides = new List<CSPresentationSlide>();
	public bool presenterIsEnabled = true;

	public void ClearAllSlides()
	{
		slides.Clear();
	}

	public void AddSlide(CSPresentationSlide slide)
	{
		slides.Add(slide);
	}

	public void RequestFocus(CSPresentationSlide slide)
	{
		Transform cam = MainCamera.main.transform;
		cam.localPosition = slide.cameraPosition;
		cam.localRotation = slide.cameraRotation;
		cam.parent.position = slide.focusPosition;
		cam.parent.rotation = slide.focusRotation;
		foreach (CSObjectState state in slide.objectStates)
			state.SetObjectToThisState();
	}
}
