using UnityEngine;

/// <summary>
/// One hole of the operation (A, B or C). Holds one tile; its collider, on a layer of the tiles'
/// holesMask, is where a dropped tile lands.
/// </summary>
public class MathHole : MonoBehaviour
{
    /// <summary>
    /// Filled by the round itself (MathTile.AutoFly); the player cannot drop a tile in it.
    /// </summary>
    [HideInInspector] public bool Prefilled;

    [HideInInspector] public MathOperation operation;

    /// <summary>
    /// The tile flying to or sitting in the hole.
    /// </summary>
    public MathTile Tile { get; set; }

    public bool Empty => Tile == null;
}
