/*
 * Holds what a session records: names, data file, camera and focus placement, object states,
 * annotations, marks, slides and custom labels. It is read from and written to XML with
 * XmlSerializer. Clone makes a deep copy by writing XML and reading it back, so only fields that
 * serialize survive the copy.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

public class CSSession : ICloneable
{
	public string sessionName = string.Empty;
	public string sessionDiscription = string.Empty;
	public string tagList = string.Empty;
	public string sessionFilename = string.Empty;
	public string dataFileName = string.Empty;
	public bool isPublic;
	public string syncKey = string.Empty;
	public Vector3 cameraPosition, focusPosition;
	public Quaternion cameraRotation = Quaternion.identity, focusRotation = Quaternion.identity;
	public List<string> multiModels = new List<string>();
	public List<CSPresentationSlide> presentationSlides = new List<CSPresentationSlide>();
	public List<CSObjectState> objectStates = new List<CSObjectState>();
	public List<CSAnnotation> annotations = new List<CSAnnotation>();
	public List<CSMark> marks = new List<CSMark>();
	public List<CustomLabel> customLabels = new List<CustomLabel>();

	public static CSSession DeserializeStringToCSSession(string text)
	{
		try
		{
			// XmlSerializer reports bad input as InvalidOperationException. It is rethrown here as
			// IOException, with the original kept as the inner exception.
			return new XmlSerializer(typeof(CSSession)).Deserialize(new StringReader(text)) as CSSession;
		}
		catch(InvalidOperationException e)
		{
			throw new IOException("Damaged session file: " + e.Message, e);
		}
	}

	public void Save(string path)
	{
		// File.Create replaces any existing file at the path.
		using(FileStream stream = File.Create(path))
			new XmlSerializer(typeof(CSSession)).Serialize(stream, this);
	}

	public object Clone()
	{
		StringWriter writer = new StringWriter();
		new XmlSerializer(typeof(CSSession)).Serialize(writer, this);
		return DeserializeStringToCSSession(writer.ToString());
	}

	public void ApplyCamera()
	{
		// Places the camera locally under its focus and the focus in the world, which matches how
		// SessionManager.SaveSession captures these values.
		SetCameraFocus_cs.PlaceCamera(cameraPosition, cameraRotation, focusPosition, focusRotation);
	}
}
