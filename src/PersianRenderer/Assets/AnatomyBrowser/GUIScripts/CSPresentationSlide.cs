/*
 * Holds one presentation step: a camera pose, a focus pose and the object states that
 * PresentationMananger.RequestFocus applies in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSPresentationSlide
{
	public Vector3 cameraPosition;
	public Quaternion cameraRotation = Quaternion.identity;
	public Vector3 focusPosition;
	public Quaternion focusRotation = Quaternion.identity;
	public List<CSObjectState> objectStates = new List<CSObjectState>();
}
