using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The decoration sprites drawn on a tile (grass, stones...). Each one is a child with its own
/// SpriteRenderer, sorted above the tile in the order they were added.
/// </summary>
public class TileDecorations : MonoBehaviour
{
    public List<SpriteRenderer> decorations = new List<SpriteRenderer>();

    private int _orderInLayer;

    public void addNewDecoration(Sprite decorationSprite, int spriteID)
    {
        GameObject decorationGO = new GameObject("Decoration " + spriteID);
        decorationGO.transform.parent = transform;
        decorationGO.transform.localPosition = Vector3.zero;
        decorationGO.transform.localEulerAngles = Vector3.zero;
        decorationGO.transform.localScale = Vector3.one;

        SpriteRenderer decorationRenderer = decorationGO.AddComponent<SpriteRenderer>();
        decorationRenderer.sprite = decorationSprite;
        decorationRenderer.sortingOrder = _orderInLayer + decorations.Count;
        decorations.Add(decorationRenderer);
    }

    /// <summary>
    /// Decorations may be added before or after the tile gets its order, so both keep them in step.
    /// </summary>
    public void setOrderInLayer(int orderInLayer)
    {
        _orderInLayer = orderInLayer;
        for (int i = 0; i < decorations.Count; i++)
        {
            if (decorations[i]) decorations[i].sortingOrder = _orderInLayer + i;
        }
    }
}
