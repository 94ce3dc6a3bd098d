using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Root of a level map (Resources/Mapas/&lt;name&gt;.xml), read by XMLMapDecoder.LoadMap. size is the
/// number of cells along one side of each floor's diamond; the atlas names are folders under
/// Resources/BuildAtlas whose sprites the IDs index. The spawn point is where a tile of
/// initialSpawnPointFloor sits: the player stands half a tile thickness above it.
/// </summary>
public class MapContainerXML {
    [XmlAttributeAttribute("mapName")]
    public string mapName;

    [XmlAttributeAttribute("size")]
    public int size;

    [XmlAttributeAttribute("atlasTileName")]
    public string atlasTileName;

    [XmlAttributeAttribute("atlasBorderName")]
    public string atlasBorderName;

    [XmlAttributeAttribute("atlasDecorationName")]
    public string atlasDecorationName;

    [XmlAttributeAttribute("atlasShadowName")]
    public string atlasShadowName;

    [XmlAttributeAttribute("atlasWaterShadowName")]
    public string atlasWaterShadowName;

    public Vector3XML initialSpawnPoint = new Vector3XML();

    [XmlAttributeAttribute("initialSpawnPointFloor")]
    public int initialSpawnPointFloor;

    public WaterXML water = new WaterXML();

    [XmlArrayAttribute("floors")]
    [XmlArrayItemAttribute("floor")]
    public List<FloorXML> floors = new List<FloorXML>();

    [XmlArrayAttribute("objects")]
    [XmlArrayItemAttribute("object")]
    public List<ObjectXML> objects = new List<ObjectXML>();

    public MapContainerXML() {
    }
}
