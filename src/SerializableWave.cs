using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Loads wave data from a balloon pop XML file.
/// </summary>
public class SerializableWave
{
	public SerializableBalloon[] Balloons;
	
	public SerializableWave()
	{
	}
	
	/// <summary>
	/// Returns a new instance; this object is left unchanged. A null XmlResolver keeps external
	/// entities and DTDs from being resolved.
	/// </summary>
	public SerializableWave Load(StringReader xmlData)
	{
		// Deserialize from our XML
		XmlSerializer deserializer = new XmlSerializer(typeof(SerializableWave));
		XmlReaderSettings readerSettings = new XmlReaderSettings();
		readerSettings.XmlResolver = null;
		return (SerializableWave)deserializer.Deserialize(XmlReader.Create(xmlData, readerSettings));
	}
}
