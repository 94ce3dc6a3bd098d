/*
 * Asset holding one gem's sprite, created from the asset menu.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Gem", menuName="CydaDor/Gem", order = 7)]
public class GemSO : ScriptableObject
{
    public Sprite gemSprite;
}
