using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Contains data on the number of waves and the number of "wave data" xml configs to load
/// </summary>
public class BalloonPopHeader {
	
	public int waveCount;
	public int[] configFilesPerWave;
	
	public BalloonPopHeader()
	{
	}
	
	/// <summary>
	/// Returns a new deserialized header; the resolver is disabled, as in SerializableWave.
	/// </summary>
	public BalloonPopHeader Load(StringReader xmlData)
	{
		// Deserialize from our XML
		XmlSerializer deserializer = new XmlSerializer(typeof(BalloonPopHeader));
		XmlReaderSettings readerSettings = new XmlReaderSettings();
		readerSettings.XmlResolver = null;
		return (BalloonPopHeader)deserializer.Deserialize(XmlReader.Create(xmlData, readerSettings));
	}
	
	public string Print()
	{
		string tempString = "\n\n\twaveCount: " + waveCount;
		// Throws if configFilesPerWave is null.
		for(int i=0; i<configFilesPerWave.Length; i++)
		{
			tempString += "\n\tTotal number of Wave " + (i+1) + " config files: " + configFilesPerWave[i] ;
		}
		return tempString;
	}
	
}
