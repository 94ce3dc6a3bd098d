using System.Xml.Serialization;

/// <summary>
/// A decoration on a tile: the index of its sprite in the map's decoration atlas.
/// </summary>
public class DecorationXML {
    [XmlAttributeAttribute("spriteID")]
    public int spriteID;

    public DecorationXML() {
    }
}
