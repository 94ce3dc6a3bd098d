using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ScriptableObject assets a designer made in the Unity editor: islands, gems, collectibles,
/// the maths zones and the help bubble's images.
/// </summary>
public static class GameAssets
{
    public static readonly List<LevelSO> Levels = new List<LevelSO>();
    public static readonly List<MathSettingsSO> MathZones = new List<MathSettingsSO>();
    public static ListOfAllLevelSO AllLevels;
    public static BubbleImagesSO BubbleImages;

    /// <summary>
    /// The name is the asset's only identity here.
    /// </summary>
    static T Asset<T>(string name) where T : ScriptableObject, new()
    {
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    /// <summary>
    /// Every level gets its own gem and collectible asset, each with a sprite named after it.
    /// </summary>
    static void Level(string name, string english, string map, int price, LevelSO.Sea sea, string gem, string collectible)
    {
        LevelSO level = Asset<LevelSO>(name);
        level.levelToLoad = map;
        level.price = price;
        level.sea = sea;
        level.levelNameInSelectorEnglish = english;
        level.gemForThisLevel = Asset<GemSO>(gem);
        level.gemForThisLevel.gemSprite = Build.Blank(gem);
        level.collectibleForThisLevel = Asset<CollectibleSO>(collectible);
        level.collectibleForThisLevel.collectibleSprite = Build.Blank(collectible);
        Levels.Add(level);
    }

    public static void Make()
    {
        Level("Level1", "Turtle Island", "LandMap", 0, LevelSO.Sea.Sea1, "GemTurtle", "CollectibleShell");
        Level("Level2", "Parrot Island", "SeaMap", 3, LevelSO.Sea.Sea1, "GemParrot", "CollectibleFeather");
        Level("Level3", "Volcano Island", "LandMap", 5, LevelSO.Sea.Sea2, "GemVolcano", "CollectibleCompass");
        Level("Level4", "Pearl Island", "LandMap", 8, LevelSO.Sea.Sea2, "GemPearl", "CollectiblePearl");
        AllLevels = Asset<ListOfAllLevelSO>("PlayerPrefSavedItems");
        // A copy, so later changes to Levels leave AllLevels as it is.
        AllLevels.levelsList = new List<LevelSO>(Levels);

        string[] zones = { "Addition", "Subtraction", "Multiplication", "Division" };
        for (int i = 0; i < zones.Length; i++)
        {
            MathSettingsSO settings = Asset<MathSettingsSO>("MathZone" + zones[i]);
            settings.nameForAnalytics = zones[i];
            // The cast takes the enum value at index i, so the names must follow OperationType's
            // order.
            settings.operation = (MathOperation.OperationType)i;
            MathZones.Add(settings);
        }

        BubbleImages = Asset<BubbleImagesSO>("BubbleImages");
        // None gets no image. Every other type gets exactly one, named "Bubble" plus the type.
        foreach (BubbleImageType type in System.Enum.GetValues(typeof(BubbleImageType)))
        {
            if (type != BubbleImageType.None) BubbleImages.bubbleImages.Add(new BubbleImagesSO.BubbleImage { type = type, sprite = Build.Blank("Bubble" + type) });
        }
    }
}
