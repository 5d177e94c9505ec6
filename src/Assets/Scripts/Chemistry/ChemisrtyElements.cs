/*
 * Loads periodic-table data from an XML TextAsset into a static list that every instance shares.
 * It then indexes that list by atomic number in a static dictionary, so other code can fetch an
 * element without scanning. Awake drives the whole path: deserialize, clear the index, then add
 * each element and build its own isotope table. A writer method saves the current list back to XML
 * under the project's data folder. A tab-separated line parser can fill the same list from the
 * columns of a text file instead.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

public class ChemisrtyElements : MonoBehaviour
{
	public TextAsset datafile;

	/// <summary>
	/// Static, so the list outlives this component and is shared with any other instance;
	/// deserializing swaps in a new list object, so references taken before Awake keep pointing at
	/// the old one.
	/// </summary>
	public static List<Element> elements = new List<Element>();
	/// <summary>
	/// Filled in Awake and keyed by atomicNumber, so two elements with the same number make
	/// Dictionary.Add throw.
	/// </summary>
	public static Dictionary<int, Element> elementLookup = new Dictionary<int, Element>();

	public class Element
	{
		public string elementName;
		public int elementGroup; //1 - 18
		public int elementPeriod; //1 - 7
		public string elementSymbol;
		public float atomicWeight;
	
		public bool isAlkaliMetal; //special group: All except H
		public bool isAlkalineMetal; // All except H
		public bool isLanthanide; //transition metal period 6 
		public bool isActinides; //transition metal period 7
		public bool isTransitionMetal; //Metal with characteristic property: incomplete d sub-shell
		public bool isOtherMetal; // For: Al, Sn, Pb
		public bool isMetalloid; //B, Si, Ge, As, Sb, Te, Po
		public bool isNonMetal; //Any not listed above
		public bool isNobelGas; //The last elements in each period
		public bool isMainGroupElement; //All except Noble Gases
		public bool isInnerTransGroupElement;
		public bool isHalogen;
		public bool isUnknown;
	
		public float chemicalActivity;
		public float size; //In pm (picometers)
		public int numberOfValence; // In Groups 13-17 this is "group number minus 10", in Groups 1-2 it is the group number
    	public int numberOfENotInLastShell; //Applied only to Groups 13-18
		public float radius;
		public float ionizationEnergy;
		public float electronegativity;
		public float electronAffinity;
		public float meltingPoint;
		public float boilingPoint;
		public int atomicNumber;
	
		public Color color;
		public List<CommonIsotope> isotopes = new List<CommonIsotope>();
		/// <summary>
		/// Built from isotopes by MakeIsotopeLookup; being private, XmlSerializer skips it, so it
		/// has to be rebuilt after each load.
		/// </summary>
		private Dictionary<int, DecayType> isotopeLookup = new Dictionary<int, DecayType>();
		
		/// <summary>
		/// Maps each isotope's weight to its decay type; Add throws if two isotopes share a weight,
		/// or if this runs twice on the same element, since the table is never cleared.
		/// </summary>
		public void MakeIsotopeLookup()
		{
			foreach(CommonIsotope com in isotopes)
			{
				isotopeLookup.Add(com.weight, com.decayType);
			}
		}
		
		/// <summary>
		/// Returns the live table rather than a copy, so a caller's changes show up in the element.
		/// </summary>
		public Dictionary<int, DecayType> GetCommonIsotopes() {return isotopeLookup; }
	}
	
	public class CommonIsotope
	{
		public int weight;
		public DecayType decayType;	
	}
	
	public enum DecayType
	{
		alphaDecay, 
		betaDecay_gamma, 
		alphaDecay_gamma, 
		spontaneousFission, 
		betaDecay, 
		protonEmission, 
		electronCapture, 
		stable 
	}
	
	void Awake()
	{
		// Must run before the index loop, because it replaces elements with the deserialized list.
		DesearlizeData();
	
		// Clearing first lets Awake run again, from another instance or a scene reload, without
		// duplicate-key errors from the static dictionary.
		elementLookup.Clear();
		foreach(Element el in elements)
		{
			elementLookup.Add(el.atomicNumber, el);	
			el.MakeIsotopeLookup();
		}
	}
	
	private void SerializeDataFile()
	{
		XmlSerializer mySerializer = new XmlSerializer(typeof(List<Element>));

		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Indent = true;
	
		// In the editor Application.dataPath is the Assets folder, so the file lands at
		// Assets/Chemistry/Data/elementData.xml.
		string savePath = Application.dataPath + "/Chemistry/Data/elementData.xml";
		Debug.Log(savePath);

		// The inner XmlWriter is disposed first, flushing its output before the StreamWriter
		// closes the file.
		using(TextWriter writer = new StreamWriter(savePath))
		{
			using(XmlWriter xmlWriter = XmlWriter.Create(writer, settings))
			{
				mySerializer.Serialize(xmlWriter, elements);
			}
		}
	}
	
	private void DesearlizeData()
	{
		elements.Clear();

		XmlSerializer mySerializer = new XmlSerializer(typeof(List<Element>));
		XmlReaderSettings settings = new XmlReaderSettings();

		using(StringReader textReader = new StringReader (datafile.text))
		{
			using(XmlReader xmlReader = XmlReader.Create(textReader, settings))
			{
				// XML elements that match no public field are skipped by the serializer, and
				// fields absent from the file keep their defaults.
				elements = (List<Element>) mySerializer.Deserialize(xmlReader);
			}
		}
	}
	
	private void ReadDataFile()
	{
		elements.Clear();
		
		using(StringReader textReader = new StringReader (datafile.text))
		{
			string currentLine;
			while((currentLine = textReader.ReadLine()) != null)
			{
				// Each line is one element as tab-separated columns; columns 1, 4, 5 and 23 are
				// read past, and a line with fewer than 25 columns throws IndexOutOfRangeException
				// at the first missing index.
				string[] brokenString = currentLine.Split('\t');
				Debug.Log(brokenString[0]);
			
				Element newElement = new Element();
				newElement.elementName = brokenString[0];
				newElement.elementGroup = int.Parse(brokenString[2]);
				newElement.elementPeriod = int.Parse(brokenString[3]);
				newElement.elementSymbol = brokenString[6];
				newElement.atomicWeight = float.Parse(brokenString[7]);
			
				// Flag columns hold integers where anything above zero means true, e.g. "1" sets
				// isAlkaliMetal and "0" clears it; a non-numeric cell, such as a header row, makes
				// int.Parse throw.
				if(int.Parse(brokenString[8]) > 0)
					newElement.isAlkaliMetal = true;
				else
					newElement.isAlkaliMetal = false;
			
				if(int.Parse(brokenString[9]) > 0)
					newElement.isNobelGas = true;
				else
					newElement.isNobelGas = false;
			
				if(int.Parse(brokenString[10]) > 0)
					newElement.isMainGroupElement = true;
				else
					newElement.isMainGroupElement = false;	

				if(int.Parse(brokenString[11]) > 0)
					newElement.isInnerTransGroupElement = true;
				else
					newElement.isInnerTransGroupElement = false;
			
				if(int.Parse(brokenString[12]) > 0)
					newElement.isTransitionMetal = true;
				else
					newElement.isTransitionMetal = false;
			
				// float.Parse without a provider uses the current culture, so how a cell like
				// "1.5" reads depends on the machine's decimal separator.
				newElement.chemicalActivity = float.Parse(brokenString[13]);
				newElement.size = float.Parse(brokenString[14]);
				newElement.numberOfValence = int.Parse(brokenString[15]);
				newElement.numberOfENotInLastShell = int.Parse(brokenString[16]);
				newElement.radius = float.Parse(brokenString[17]);
				newElement.ionizationEnergy = float.Parse(brokenString[18]);
				newElement.electronegativity = float.Parse(brokenString[19]);
				newElement.electronAffinity = float.Parse(brokenString[20]);
				newElement.meltingPoint = float.Parse(brokenString[21]);
				newElement.boilingPoint = float.Parse(brokenString[22]);
				newElement.atomicNumber = int.Parse(brokenString[24]);

				elements.Add(newElement);
			}
		}	
	}
}
