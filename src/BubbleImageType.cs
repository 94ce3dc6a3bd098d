/*
 * Lists the images a bubble can show; None is the default zero value.
 */
using UnityEngine;
using UnityEngine.UI;

public enum BubbleImageType
{
    None,
    Heart,
    OldMan,
    NoBoatOnDock,
    BreakableWall,
    UsableCannonSprite,
    ManivelaSprite,
    RoundKey,
    SquareKey,
    TriangleKey,
    ThreeKeys
}
