using UnityEngine;

/// <summary>
/// A spot on the board where a tile waits. The tile stays its place's while it sits in a hole,
/// so the place is only refilled once the tile leaves the board.
/// </summary>
public class MathTilePlace : MonoBehaviour
{
    public MathTile Tile { get; set; }

    public bool Empty => Tile == null;
}
