using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One floor (height level) of the map. Only the cells that hold a tile are listed, and they must
/// be in ascending id order: the loader walks the cells once and skips every tile after one that
/// is out of order.
/// </summary>
public class FloorXML {
    [XmlAttributeAttribute("floorNumber")]
    public int floorNumber;

    [XmlArrayAttribute("tiles")]
    [XmlArrayItemAttribute("tile")]
    public List<TileXML> tiles = new List<TileXML>();

    public FloorXML() {
    }
}
