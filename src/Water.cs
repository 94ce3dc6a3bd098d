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
        if (waterTypeSprites == null || waterTypeSprites.Length == 0) return;

        if (waterType < 0 || waterType >= waterTypeSprites.Length)
        {
            Debug.Log("There is no water type " + waterType + " in " + gameObject.name);
            return;
        }
        if (waterRenderer) waterRenderer.sprite = waterTypeSprites[waterType];
    }
}
