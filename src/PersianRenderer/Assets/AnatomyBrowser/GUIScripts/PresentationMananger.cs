/*
 * Holds an ordered list of slides. RequestFocus applies one slide: it places the camera through
 * SetCameraFocus_cs.PlaceCamera with the slide's camera and focus poses, then sets each saved
 * object state in list order.
 */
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
		SetCameraFocus_cs.PlaceCamera(slide.cameraPosition, slide.cameraRotation, slide.focusPosition, slide.focusRotation);
		foreach (CSObjectState state in slide.objectStates)
			state.SetObjectToThisState();
	}
}
