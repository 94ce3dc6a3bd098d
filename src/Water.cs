using UnityEngine;

/// <summary>
/// The sea under a level, with its Fog child. The map chooses the look of the water by index
/// (waterType): each type has its own texture on the surface that LiquidAnim animates.
/// </summary>
public class Water : MonoBehaviour
{
    [Header("Water")]
    public SpriteRenderer waterRenderer;
    [Tooltip("Una textura por tipo de agua, en el orden del editor")]
    public Sprite[] waterTypeSprites;
    public int waterType;

    public void setMaterial(int newWaterType)
    {
        waterType = newWaterType;
        waterRenderer.sprite = waterTypeSprites[waterType];
    }
}
