/*
 * Holds editor state for painting tiles, decorations, shadows and borders from texture atlases,
 * and provides static helpers that compute tile sorting order and copy collider shapes onto tiles.
 * XMLMapDecoder separately loads a saved map text asset from Resources and deserializes it into a
 * MapContainerXML.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

public class TileEditorManager : MonoBehaviour {
    public int currentFloor;

    public Texture2D tileAtlas;
    public Texture2D decorationAtlas;
    public Texture2D shadowAtlas;
    public Texture2D waterShadowAtlas;
    public Texture2D borderAtlas;

    public UnityEngine.Object[] cutTilesFromAtlas;
    public UnityEngine.Object[] cutDecorationFromAtlas;
    public UnityEngine.Object[] cutShadowFromAtlas;
    public UnityEngine.Object[] cutBorderFromAtlas;
    public UnityEngine.Object[] cutWaterShadowFromAtlas;

    public Texture2D[] texturesFromTileAtlas;
    public Texture2D[] texturesFromDecorationAtlas;
    public Texture2D[] texturesFromBorderAtlas;
    public Texture2D[] texturesFromShadowAtlas;

    public Texture2D selectedTileTexture;
    public Texture2D selectedDecorationTexture;
    public Texture2D selectedBorderTexture;
    public Texture2D selectedShadowTexture;

    /// <summary>
    /// Each selected sprite ID starts at -1, which lies outside any valid array index.
    /// </summary>
    public int selectedTileSpriteID = -1;
    public int selectedDecorationSpriteID = -1;
    public int selectedShadowSpriteID = -1;
    public int selectedBorderSpriteID = -1;

    public string mapID;
    public string atlasTileName;
    public string atlasDecorationName;
    public string atlasShadowName;
    public string atlasWaterShadowName;
    public string atlasBorderName;

    public int mapSize;

    public GameObject tileBrush;

    public Color currentTint = Color.white;

    public Tile.TileType currentTileType;
    public Tile.ColliderType currentColliderType;


    public int selGridInt;
    public int old_ObjectGridInt;
    public int atlasGridInt;
    public int old_AtlasGridInt;
    public int waterTypeGridInt;
    public int old_waterTypeGridInt;

    public Dictionary<Tile.ColliderType, PolygonCollider2D> collidersDictionary = new Dictionary<Tile.ColliderType, PolygonCollider2D>();

    public bool tileSectionActive = true;
    public bool tintSectionActive = false;
    public bool decorationSectionActive = false;
    public bool shadowSectionActive = false;
    public bool borderSectionActive = false;

    public enum TypeOfBrushDetection {
        Grid,
        Tile
    };

    public TypeOfBrushDetection typeOfDetection;
    public List<Cell> cellList = new List<Cell>();


    public static int calculateSortingOrderForCell(int tileSortingOrder) {
        // Returns its input unchanged, so a cell shares the sorting order of its tile.
        return tileSortingOrder;
    }

    /// <summary>
    /// Combines a row term and a floor term. For row 3 on floor 2, the result is 3 *
    /// TileSortingLayerRowOffset + 2 * TileSortingLayerFloorOffset.
    /// </summary>
    public static int calculateSortingOrderForTile(int currentLine, int floorNumber) {
        var tileSortingOrderLine = Geometry.TileSortingLayerRowOffset * currentLine;
        var tileSortingOrderFloor = Geometry.TileSortingLayerFloorOffset * floorNumber;

        return tileSortingOrderLine + tileSortingOrderFloor;
    }

    /// <summary>
    /// The tile must have a PolygonCollider2D, or GetComponent returns null and the pathCount
    /// assignment throws. Only the first path of the prefab collider is copied; a prefab with no
    /// points disables the tile's collider instead.
    /// </summary>
    public static void setTileCollider(Tile tile, Tile.ColliderType colliderType, PolygonCollider2D prefabCollider) {
        var collider = tile.GetComponent<PolygonCollider2D>();
        tile.colliderType = colliderType;

        collider.pathCount = 1;

        if (prefabCollider.points.Length != 0) {
            collider.SetPath(0, prefabCollider.GetPath(0));
        } else {
            collider.enabled = false;
        }

    }
}

public class XMLMapDecoder {

    public static MapContainerXML LoadMap(string mapName) {

        // The as cast yields null both when nothing exists at that Resources path and when the
        // asset there is not a TextAsset.
        TextAsset _xml = Resources.Load(TagManager.PathFromResourcesMapas + mapName) as TextAsset;

        if (_xml == null) {
            // Callers must handle a null result, which is returned without an exception.
            Debug.Log("There is no map XML with the name " + mapName);
            return null;
        }


        if (_xml != null) {
            var stream = new MemoryStream(_xml.bytes); //cast a TextAsset al stream del archivo

            var serializer = new XmlSerializer(typeof(MapContainerXML));

            // The using block disposes the stream once Deserialize returns. The as cast gives null
            // if the root is not a MapContainerXML, and malformed XML makes Deserialize throw
            // InvalidOperationException.
            using (stream)
                return serializer.Deserialize(stream) as MapContainerXML;
        } else {
            Debug.Log("A map with the name " + mapName + " does not exist");
            return null;
        }

    }
}
