using System.Xml.Serialization;

/// <summary>
/// The sea under the map: its transform, the fog around it, the LiquidAnim settings and the water
/// type (an index into Water's textures). Missing values keep a still, single-frame surface.
/// </summary>
public class WaterXML {
    public TransformXML transform = new TransformXML();
    public FogPositionsXML fogPositions = new FogPositionsXML();

    [XmlAttributeAttribute("animTileX")]
    public int animTileX = 1;

    [XmlAttributeAttribute("animTileY")]
    public int animTileY = 1;

    [XmlAttributeAttribute("animSpeedFPS")]
    public float animSpeedFPS;

    [XmlAttributeAttribute("framesCount")]
    public int framesCount = 1;

    [XmlAttributeAttribute("textureSizeX")]
    public float textureSizeX = 1;

    [XmlAttributeAttribute("textureSizeY")]
    public float textureSizeY = 1;

    [XmlAttributeAttribute("scrollSpeedX")]
    public float scrollSpeedX;

    [XmlAttributeAttribute("scrollSpeedY")]
    public float scrollSpeedY;

    [XmlAttributeAttribute("waterType")]
    public int waterType;

    public WaterXML() {
    }
}
