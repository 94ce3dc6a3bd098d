/*
 * Asset that describes one level: the scene to load, its spyglass price, its sea, the English
 * display name used in analytics event names, and its gem and collectible.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Level",menuName = "CydaDor/Level", order = 7)]
public class LevelSO : ScriptableObject
{
    public string levelToLoad;

    public int price;

    public enum Sea
    {
        Sea1,
        Sea2,
        Sea3,
        Sea4,
        Sea5
    }

    public Sea sea;

    [HeaderAttribute("Level & gems")]
    public string levelNameInSelectorEnglish;
    public GemSO gemForThisLevel;

    [HeaderAttribute("Challenge & coins")]
    public CollectibleSO collectibleForThisLevel;

    [HeaderAttribute("Coins to get level. 0 if collectible is found")]
    public int coinsToGetCollectible;
}
