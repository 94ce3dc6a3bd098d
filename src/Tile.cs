using UnityEngine;

/// <summary>
/// One tile of a level floor. LevelLoader fills it from the map; PlayerMovement, ObjectShadow and the
/// objects read floor and type from the collider they overlap on the tiles mask.
/// </summary>
public class Tile : MonoBehaviour
{
    public enum TileType
    {
        Basic,
        Breakable,
        Fountain,
        WaterShadow
    }

    /// <summary>
    /// Shape of the walkable collider, copied from the TilesColliders template of the same type.
    /// None has a template without points, so the tile gets no collider. Halves are the triangles
    /// left when the diamond is cut along a diagonal, named by the corner they keep.
    /// </summary>
    public enum ColliderType
    {
        Full,
        None,
        HalfNorth,
        HalfEast,
        HalfSouth,
        HalfWest
    }

    [Header("Tile")]
    public int floor;
    public int idInFloor;
    public TileType type;
    public ColliderType colliderType;

    [Header("Sprites")]
    public int tileSpriteID;
    // -1: no shadow or border on this tile
    public int shadowID = -1;
    public int borderID = -1;

    public SpriteRenderer tileRenderer;
    public SpriteRenderer shadowRenderer;
    public SpriteRenderer borderRenderer;
    public TileDecorations decorationsScript;

    /// <summary>
    /// The row order goes to the tile; shadow, border and decorations sit just above it. The
    /// offsets stay far under the 40 of a floor, so a higher floor still draws on top.
    /// </summary>
    public void setOrderInLayer(int orderInLayer)
    {
        if (tileRenderer) tileRenderer.sortingOrder = orderInLayer;
        if (shadowRenderer) shadowRenderer.sortingOrder = orderInLayer + 1;
        if (borderRenderer) borderRenderer.sortingOrder = orderInLayer + 2;
        if (decorationsScript) decorationsScript.setOrderInLayer(orderInLayer + 3);
    }
}
