using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sprite the help bubble shows for each BubbleImageType, made from the Create Asset menu.
/// </summary>
[CreateAssetMenu(fileName = "BubbleImages", menuName = "CydaDor/BubbleImages", order = 7)]
public class BubbleImagesSO : ScriptableObject
{
    [System.Serializable]
    public struct BubbleImage
    {
        public BubbleImageType type;
        public Sprite sprite;
    }

    public List<BubbleImage> bubbleImages = new List<BubbleImage>();

    /// <summary>
    /// None, or a type with no sprite, gives null.
    /// </summary>
    public Sprite getSpriteFromType(BubbleImageType type)
    {
        foreach (BubbleImage bubbleImage in bubbleImages)
        {
            if (bubbleImage.type == type && type != BubbleImageType.None)
            {
                return bubbleImage.sprite;
            }
        }
        return null;
    }
}
