/*
 * Holds one level object's floor number, position and scale for XML serialization, with level
 * written as a "floor" attribute.
 */
using System.Xml;
using System.Xml.Serialization;

public class LevelData
{
    [XmlAttribute("floor")]
    public int level;
    
    public float posX;
    public float posY;
    public float posZ;
    public float scaleX;
    public float scaleY;
    public float scaleZ;
}
