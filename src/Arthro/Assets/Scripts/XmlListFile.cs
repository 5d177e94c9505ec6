/*
 * Reads an XML-serialized List<T> from one of three sources and hands it to the onRead callback
 * given to the constructor. FromResources and FromLocalFile read at once and report success.
 * FromWeb is a coroutine that downloads from distributionURL, reports progress, and can save the
 * bytes under pathToData. Every source ends in Read, which sets isReady only after onRead has
 * taken the list.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

// A list file of the distribution (a manifest, the term list): read from the resources, the local data folder or the server.
public class XmlListFile<T>
{
	public bool isReady;
	public float progress;
	public string errorMessage = string.Empty;
	string title;
	string file;
	Action<List<T>> onRead;

	public XmlListFile(string title, string file, Action<List<T>> onRead)
	{
		this.title = title;
		this.file = file;
		this.onRead = onRead;
	}

	string LocalPath()
	{
		return PathManager.pathToData + PathManager.pathSlash + file;
	}

	public bool FromResources()
	{
		// Resource names carry no extension: "termList.xml" loads "termList".
		TextAsset asset = Resources.Load(Path.GetFileNameWithoutExtension(file), typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			errorMessage = "No " + title + " in the resources";
			return false;
		}
		return Read(new StringReader(asset.text), "the resources");
	}

	public bool FromLocalFile()
	{
		if (!File.Exists(LocalPath()))
		{
			errorMessage = "No local " + title + " at " + LocalPath();
			return false;
		}
		using (StreamReader reader = new StreamReader(LocalPath()))
			return Read(reader, LocalPath());
	}

	public IEnumerator FromWeb(bool saveLocalCopy)
	{
		// isReady is false for the whole download; the file-based sources never reset it, so a
		// failed one keeps an earlier ready state.
		isReady = false;
		progress = 0.0f;
		string url = PathManager.distributionURL + "/" + file;
		LogManager.AddLogItem("Downloading " + url, "XmlListFile/FromWeb");
		WWW www = new WWW(url);
		while (!www.isDone)
		{
			progress = www.progress;
			yield return null;
		}
		// Set to 1 whether or not the download failed.
		progress = 1.0f;
		if (www.error != null)
		{
			errorMessage = www.error;
			LogManager.AddError("The " + title + " download failed: " + www.error, "XmlListFile/FromWeb");
			LogManager.showLog = true;
		}
		else if (Read(new StreamReader(new MemoryStream(www.bytes)), url) && saveLocalCopy)
		{
			// Saved only after Read succeeded, so an unreadable download never replaces the local
			// copy.
			File.WriteAllBytes(LocalPath(), www.bytes);
			LogManager.AddLogItem("Saved the " + title + " to " + LocalPath(), "XmlListFile/FromWeb");
		}
	}

	bool Read(TextReader reader, string source)
	{
		try
		{
			// Exceptions thrown by onRead are caught too, so a failing indexer leaves isReady
			// unchanged and is reported like bad XML.
			onRead(new XmlSerializer(typeof(List<T>)).Deserialize(reader) as List<T>);
		}
		catch (Exception e)
		{
			errorMessage = "The " + title + " from " + source + " is unreadable: " + e.Message;
			LogManager.AddError(errorMessage, "XmlListFile/Read");
			return false;
		}
		isReady = true;
		LogManager.AddLogItem("Read the " + title + " from " + source, "XmlListFile/Read");
		return true;
	}
}
