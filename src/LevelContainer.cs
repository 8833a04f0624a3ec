/*
 * Serializes a list of level records as XML under a LevelCollection root. Save writes the list to
 * a file path and replaces any existing file. Load reads a text asset from the Xml Data resources
 * folder and returns null when that asset is absent. LoadFromText parses XML held in a string.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("LevelCollection")]
public class LevelContainer
{
    [XmlArray("LevelData")]
    [XmlArrayItem("LevelData")]
    public List<LevelData> LevelData = new List<LevelData>();

    public void Save(string path)
    {
		XmlSerializer serializer = new XmlSerializer(typeof(LevelContainer));
		
        using (FileStream stream = new FileStream(path, FileMode.Create))
        {
			serializer.Serialize(stream, this);
        }
    }

    public static LevelContainer Load(string p_file)
    {
		XmlSerializer serializer = new XmlSerializer(typeof(LevelContainer));

		TextAsset textAsset = Resources.Load("Xml Data/" + p_file) as TextAsset;
		if (textAsset == null)
			return null;
		
		StringReader textReader = new StringReader(textAsset.text);
		XmlTextReader reader = new XmlTextReader(textReader);
		
		return ((LevelContainer)serializer.Deserialize(reader));
    }

	public static LevelContainer LoadFromText(string text) 
	{
		XmlSerializer serializer = new XmlSerializer(typeof(LevelContainer));
		return serializer.Deserialize(new StringReader(text)) as LevelContainer;
	}
}
