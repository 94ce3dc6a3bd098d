using UnityEngine;

/// <summary>
/// A cell of the tile editor's grid (TileEditorManager.cellList). It has no behaviour of its own.
/// </summary>
public class Cell : MonoBehaviour
{
}
