using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A tile of a floor. id is its cell in the floor's diamond (see LevelLoader.StartInstantiation);
/// the sprite IDs index the map's atlases, and -1 means no shadow or no border.
/// </summary>
public class TileXML {
    [XmlAttributeAttribute("id")]
    public int id;

    [XmlAttributeAttribute("type")]
    public Tile.TileType type;

    [XmlAttributeAttribute("tileSpriteID")]
    public int tileSpriteID;

    [XmlAttributeAttribute("shadowSpriteID")]
    public int shadowSpriteID = -1;

    [XmlAttributeAttribute("borderSpriteID")]
    public int borderSpriteID = -1;

    [XmlAttributeAttribute("colliderType")]
    public Tile.ColliderType colliderType;

    public TintXML Tint = new TintXML();

    [XmlArrayAttribute("decorations")]
    [XmlArrayItemAttribute("decoration")]
    public List<DecorationXML> decorations = new List<DecorationXML>();

    public TileXML() {
    }
}
