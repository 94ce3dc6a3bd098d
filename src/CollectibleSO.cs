/*
 * Asset holding one collectible's sprite, created from the asset menu.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Collectible", menuName="CydaDor/Collectible", order = 7)]
public class CollectibleSO : ScriptableObject
{
    public Sprite collectibleSprite;
}
