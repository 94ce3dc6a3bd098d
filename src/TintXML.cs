using System.Xml.Serialization;

/// <summary>
/// Colour multiplied over a tile's sprite, 0..1 per channel; white when left out.
/// </summary>
public class TintXML {
    [XmlAttributeAttribute("R")]
    public float R = 1;

    [XmlAttributeAttribute("G")]
    public float G = 1;

    [XmlAttributeAttribute("B")]
    public float B = 1;

    public TintXML() {
    }
}
