using UnityEngine;

/// <summary>
/// "LevelScene" (the level manager and loader, the player, the pad and the jump button, the camera
/// with the HUD, the help bubble and the tutorial overlay) and what the loader reads from Resources:
/// the tiles, their colliders and atlases, the water and the map objects, with their clips.
/// </summary>
public static partial class Scenes
{
    /// <summary>--tutorial: the first-run tutorial, as GameManager.isInInitialGameFlowTutorial ticked.</summary>
    public static bool Tutorial;

    /// <summary>A tile's walkable top, in tile-local coordinates.</summary>
    static readonly Vector2[] TileDiamond = { new Vector2(0, -0.1725f), new Vector2(0.995f, 0.4f), new Vector2(0, 0.9725f), new Vector2(-0.995f, 0.4f) };

    /// <summary>
    /// Scene builder and prefabs are registered together. The prefabs and clips have to exist
    /// before BuildLevel loads them by path.
    /// </summary>
    static partial void RegisterLevel()
    {
        Engine.RegisterScene("LevelScene", BuildLevel);
        TilePrefabs();
        ObjectPrefabs();
        RegisterLevelObjects();
        RegisterSea();
        RegisterSage();
        RegisterQuickTimeEvents();

        // Each player clip calls back its script when it ends: water fall 1 s, damage 0.5 s, death
        // 1.5 s, attack 0.5 s.
        Animator.AddClip("Player/CaerAgua", (1f, "DamageFromWaterAnimHasEnded"));
        Animator.AddClip("Player/Dano", (0.5f, "DamageAnimnHasEnded"));
        Animator.AddClip("Player/Morir", (1.5f, "DeathAnimHasEnded"));
        Animator.AddClip("Player/Luchando", (0.5f, "stopAttackAnim"));
        // The tutorial box uses the same break timings as the level's boxes.
        Animator.AddClip("InitialHelpBreak/DestroyBox", (0.3f, "animSoundBreak"), (0.6f, "animSpawnContent"));
    }

    static void BuildLevel()
    {
        // Only takes effect when a GameManager instance exists.
        if (Tutorial && GameManager.Instance) GameManager.Instance.isInInitialGameFlowTutorial = true;

        LevelManager level = Build.Obj("LevelManager").AddComponent<LevelManager>();
        level.levelLoader = Build.Obj("LevelLoader").AddComponent<LevelLoader>();
        // The pause menu exists from the start but stays inactive.
        level.pauseMenuGO = Build.Obj("PauseMenu", null, 0, 0, false);

        GameObject player = Build.Obj("Player");
        player.tag = TagManager.TagPlayer;
        Sprite(Build.Obj("Body", player.transform), "Player");
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        // Each mask picks out one layer: tiles 256, fountain 2048, objects 512, non-passable 1024.
        movement.tilesMask = 1 << Build.TilesLayer;
        movement.tileFountainMask = 1 << Build.FountainLayer;
        movement.objectMask = 1 << Build.ObjectsLayer;
        movement.nonPassableMask = 1 << Build.NonPassableLayer;
        movement._shadow = Sprite(Build.Obj("Shadow", player.transform), "PlayerShadow").transform;
        movement.objectiveArrowPos = Build.Obj("ObjectiveArrowPos", player.transform, 0, 1.5f).transform;
        player.AddComponent<PlayerCombat>();
        player.AddComponent<PlayerSorting>();
        Build.Anim(player, "Player");

        Camera cam = Build.MainCamera();
        // The player is built first so that the camera has a target to follow.
        cam.gameObject.AddComponent<CameraFollow>().target = player;
        cam.gameObject.AddComponent<ZoomCameraEffect>();
        cam.gameObject.AddComponent<ShakeObject>();

        InputManager input = Build.Obj("InputManager").AddComponent<InputManager>();
        input.mascaraBotones = 1 << Build.ButtonsLayer;
        input.mascaraInteractuable = 1 << Build.InteractuableLayer;
        // Pad and jump button are children of the camera, so they keep their place on screen as it
        // follows the player.
        input.pad = Sprite(Build.Obj("Pad", cam.transform, -6.5f, -2.5f), "Pad").transform;
        input.directionArrow = Sprite(Build.Obj("DirectionArrow", input.pad), "DirectionArrow").transform;
        GameObject jump = Sprite(Build.Obj("JumpButton", cam.transform), "JumpButton").gameObject;
        jump.AddComponent<JumpButton>();
        Build.Box(jump, Build.ButtonsLayer, 1.5f, 1.5f);
        Snap(jump, BorderSnap.Side.right, BorderSnap.Height.bottom, 2f, 2f);
        input.jumpButton = jump.transform;

        GameObject hudGO = Build.Obj("HUD", cam.transform);
        Snap(hudGO, BorderSnap.Side.left, BorderSnap.Height.top, 1.5f, 1f);
        HUDManager hud = hudGO.AddComponent<HUDManager>();
        // Three hearts sit at x 0, 1 and 2. Three key slots sit at x 4, 5 and 6 and start hidden.
        hud.hearts = new SpriteRenderer[3];
        hud.keySlots = new SpriteRenderer[3];
        for (int i = 0; i < 3; i++)
        {
            hud.hearts[i] = Sprite(Build.Obj("Heart" + (i + 1), hudGO.transform, i, 0), "Heart");
            hud.keySlots[i] = Sprite(Build.Obj("KeySlot" + (i + 1), hudGO.transform, 4 + i, 0), "Key");
            hud.keySlots[i].enabled = false;
        }
        // Rope, handle and cannonball start inactive at x 8, 9 and 10. Their HUD positions below
        // stay active at the same x.
        hud.ropeGO = Build.Obj("Rope", hudGO.transform, 8, 0, false);
        hud.handleGO = Build.Obj("Handle", hudGO.transform, 9, 0, false);
        hud.cannonBallGO = Build.Obj("CannonBall", hudGO.transform, 10, 0, false);
        hud.ropeHudPos = Build.Obj("RopeHudPos", hudGO.transform, 8, 0).transform;
        hud.handleHudPos = Build.Obj("HandleHudPos", hudGO.transform, 9, 0).transform;
        hud.cannonBallHudPos = Build.Obj("CannonBallHudPos", hudGO.transform, 10, 0).transform;
        hud.bombardWarningGO = Build.Obj("BombardWarning", hudGO.transform, 6, -1, false);

        HelpBubbleManager bubble = Build.Obj("HelpBubble", cam.transform, 0, 3.5f).AddComponent<HelpBubbleManager>();
        bubble.bubbleImagesSO = GameAssets.BubbleImages;
        // Faded renderers start fully transparent, so the bubble is invisible until it is shown.
        // The two image renderers start with no sprite.
        bubble.backgroundSpriteRenderer = Faded("Background", bubble.transform, "Bubble");
        bubble.backgroundSpriteRenderer2 = Faded("Background2", bubble.transform, "BubbleTail");
        bubble.backgroundSpriteRenderer3 = Faded("Background3", bubble.transform, "BubbleRim");
        bubble.imageSpriteRenderer = Faded("Image", bubble.transform, null);
        bubble.imageSpriteRenderer2 = Faded("ImageShadow", bubble.transform, null);

        ObjectiveArrowManager arrow = Build.Obj("ObjectiveArrow").AddComponent<ObjectiveArrowManager>();
        arrow.arrowGO = Sprite(Build.Obj("Arrow", arrow.transform, 0, 0, false), "Arrow").gameObject;

        GameObject helpGO = Build.Obj("InitialHelp");
        Build.Anim(helpGO, "InitialHelp");
        helpGO.AddComponent<InitialHelp>().handPivot = Sprite(Build.Obj("HandPivot", helpGO.transform), "Hand").transform;
        GameObject skip = Build.Obj("SkipHelp", helpGO.transform, 7, 4);
        skip.AddComponent<SkipHelpButton>();
        Build.Box(skip, Build.ButtonsLayer, 1.5f, 1.5f);

        // The later parts are built after the camera and the HUD, which they receive.
        BuildLevelObjects(cam, hud);
        BuildSea(cam, hud);
        BuildSage(cam, hud);
        BuildQuickTimeEvents(cam, hud);
    }

    // What the later parts of a level add: their prefabs and clips, and their scene objects.
    static partial void RegisterLevelObjects();
    static partial void RegisterSea();
    static partial void RegisterSage();
    static partial void RegisterQuickTimeEvents();
    static partial void BuildLevelObjects(Camera cam, HUDManager hud);
    static partial void BuildSea(Camera cam, HUDManager hud);
    static partial void BuildSage(Camera cam, HUDManager hud);
    static partial void BuildQuickTimeEvents(Camera cam, HUDManager hud);

    static SpriteRenderer Sprite(GameObject go, string sprite)
    {
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = Build.Blank(sprite);
        return renderer;
    }

    static SpriteRenderer Faded(string name, Transform parent, string sprite)
    {
        SpriteRenderer renderer = Build.Obj(name, parent).AddComponent<SpriteRenderer>();
        if (sprite != null) renderer.sprite = Build.Blank(sprite);
        renderer.color = new Color(1, 1, 1, 0);
        return renderer;
    }

    static void Snap(GameObject go, BorderSnap.Side side, BorderSnap.Height height, float horizontal, float vertical)
    {
        BorderSnap snap = go.AddComponent<BorderSnap>();
        snap._side = side;
        snap._height = height;
        snap._horizontalDistance = horizontal;
        snap._verticalDistance = vertical;
    }

    /// <summary>A child "ActivationRange" circle on the given layer.</summary>
    static GameObject Range(GameObject parent, int layer, float radius)
    {
        GameObject range = Build.Obj("ActivationRange", parent.transform);
        range.layer = layer;
        range.AddComponent<CircleCollider2D>().radius = radius;
        return range;
    }

    static GameObject Prefab<T>(string path) where T : Component
    {
        // The prefab is named after the last path segment: "InGameObjects/Pickable/Coin" gives
        // "Coin". A path with no '/' keeps its whole name.
        GameObject go = Engine.NewPrefab(path.Substring(path.LastIndexOf('/') + 1));
        go.AddComponent<T>();
        Engine.RegisterAsset(path, go);
        return go;
    }

    static void Atlas(string name, params string[] sprites)
    {
        // Every sprite of an atlas is registered under the one path "BuildAtlas/" plus the atlas
        // name.
        foreach (string sprite in sprites) Engine.RegisterAsset("BuildAtlas/" + name, Build.Blank(sprite));
    }

    static Tile TilePrefab(string name)
    {
        GameObject go = Prefab<Tile>(TagManager.PathFromResourcesTiles + name);
        go.layer = Build.TilesLayer;
        // The tile's polygon collider gets no points set here.
        go.AddComponent<PolygonCollider2D>();
        Tile tile = go.GetComponent<Tile>();
        tile.tileRenderer = go.AddComponent<SpriteRenderer>();
        // Shadow and border start inactive, while decorations start active.
        tile.shadowRenderer = Build.Obj("Shadow", go.transform, 0, 0, false).AddComponent<SpriteRenderer>();
        tile.borderRenderer = Build.Obj("Border", go.transform, 0, 0, false).AddComponent<SpriteRenderer>();
        tile.decorationsScript = Build.Obj("Decorations", go.transform).AddComponent<TileDecorations>();
        return tile;
    }

    static void TilePrefabs()
    {
        TilePrefab("tileBasic");
        TilePrefab("tileBreakable").gameObject.AddComponent<TileBreakable>();
        Tile fountain = TilePrefab("tileFountain");
        fountain.gameObject.AddComponent<TileFountain>();
        // The fountain's range sits 0.4 up on the fountain layer, which the player's
        // tileFountainMask is built from.
        Range(fountain.gameObject, Build.FountainLayer, 1.5f).transform.localPosition = new Vector3(0, 0.4f, 0);

        // One collider template per ColliderType the map uses: LandMap has only Full tiles.
        GameObject full = Prefab<Tile>("TilesColliders");
        // Registered under "TilesColliders" and then renamed, so the object's name is "Full".
        full.name = "Full";
        full.AddComponent<PolygonCollider2D>().points = TileDiamond;

        Atlas("tiles", "TileGrass", "TileSand", "TileRock", "TileCracked", "TileFountain");
        Atlas("borders", "BorderCliff");
        Atlas("decorations", "Flowers", "Stones", "Grass");
        Atlas("shadows", "ShadowLedge");
        Atlas("waterShadows", "WaterShadow");

        GameObject water = Prefab<Water>("Water");
        Water waterScript = water.GetComponent<Water>();
        waterScript.waterRenderer = Build.Obj("Surface", water.transform).AddComponent<SpriteRenderer>();
        waterScript.waterRenderer.gameObject.AddComponent<LiquidAnim>();
        // The order of this array decides which sprite each index names.
        waterScript.waterTypeSprites = new[] { Build.Blank("WaterCalm"), Build.Blank("WaterTropical") };
        FogManager fog = Build.Obj("Fog", water.transform).AddComponent<FogManager>();
        fog.upperFogFX = Build.Obj("UpperFog", fog.transform).AddComponent<ParticleSystem>();
        fog.bottomFogFX = Build.Obj("BottomFog", fog.transform).AddComponent<ParticleSystem>();
        fog.leftFogFX = Build.Obj("LeftFog", fog.transform).AddComponent<ParticleSystem>();
        fog.rightFogFX = Build.Obj("RightFog", fog.transform).AddComponent<ParticleSystem>();
        // Each fog transform is its particle system's own object.
        fog.upperFog = fog.upperFogFX.transform;
        fog.bottomFog = fog.bottomFogFX.transform;
        fog.leftFog = fog.leftFogFX.transform;
        fog.rightFog = fog.rightFogFX.transform;
    }

    static void ObjectPrefabs()
    {
        GameObject platform = Prefab<MovingPlatform>("InGameObjects/Map/MovingPlatform");
        GameObject pivote = Build.Obj("Pivote", platform.transform);
        pivote.layer = Build.TilesLayer;
        // The platform's pivote uses a tile's diamond on the tiles layer, so it can be walked like
        // a tile.
        pivote.AddComponent<PolygonCollider2D>().points = TileDiamond;
        platform.GetComponent<MovingPlatform>().pivote = pivote.AddComponent<Tile>();
        GameObject onPlatform = Build.Obj("ActivationRange", platform.transform);
        onPlatform.layer = Build.ObjectsLayer;
        // A second diamond of the same shape on the objects layer serves as the platform's range.
        onPlatform.AddComponent<PolygonCollider2D>().points = TileDiamond;

        Range(Prefab<Checkpoint>("InGameObjects/Map/Checkpoint"), Build.ObjectsLayer, 0.8f);
        GameObject move = Prefab<InitialHelpMove>("InGameObjects/InitialHelp/InitialHelpMove");
        move.GetComponent<InitialHelpMove>().activationRangeGO = Range(move, Build.ObjectsLayer, 1f);
        GameObject jump = Prefab<InitialHelpJump>("InGameObjects/InitialHelp/InitialHelpJump");
        jump.GetComponent<InitialHelpJump>().activationRangeGO = Range(jump, Build.ObjectsLayer, 0.4f);
        GameObject oldman = Prefab<InitialHelpOldman>("InGameObjects/InitialHelp/InitialHelpOldman");
        oldman.GetComponent<InitialHelpOldman>().activationRangeGO = Range(oldman, Build.ObjectsLayer, 0.8f);

        // The tutorial box: tapped when near; a tile three floors up keeps the player off it until it breaks.
        GameObject box = Prefab<InitialHelpBreak>("InGameObjects/InitialHelp/InitialHelpBreak");
        InitialHelpBreak helpBreak = box.GetComponent<InitialHelpBreak>();
        Build.Anim(box, "InitialHelpBreak");
        helpBreak.ActivationRange = Range(box, Build.ObjectsLayer, 1.2f);
        helpBreak.pressablePart = Build.Obj("PressablePart", box.transform, 0, 0.5f, false);
        Build.Box(helpBreak.pressablePart, Build.InteractuableLayer, 1.5f, 1.5f);
        helpBreak.pivote = Sprite(Build.Obj("Pivote", box.transform), "Box").gameObject;
        helpBreak.highlightHalo = Sprite(Build.Obj("HighlightHalo", box.transform, 0, 0, false), "Halo").gameObject;
        // The passable zone is 1.2 up on the tiles layer.
        GameObject zone = Build.Obj("PassableZone", box.transform, 0, 1.2f);
        Build.Box(zone, Build.TilesLayer, 1.2f, 0.8f);
        helpBreak.passableZoneTile = zone.AddComponent<Tile>();

        GameObject palm = Prefab<PalmTree>("InGameObjects/Decorations/PalmTree");
        palm.AddComponent<ObjectSorting>();
        Sprite(Build.Obj("Sprite", palm.transform, 0, 1), "PalmTree");
        GameObject trunk = Build.Obj("Trunk", palm.transform);
        // The trunk blocks movement through a circle of radius 0.3, while the rest of the palm
        // does not.
        trunk.layer = Build.NonPassableLayer;
        trunk.AddComponent<CircleCollider2D>().radius = 0.3f;
        trunk.AddComponent<NonPassable>();
        Sprite(Build.Obj("Shadow", palm.transform), "PalmShadow").gameObject.AddComponent<ObjectShadow>().tilesMask = 1 << Build.TilesLayer;
        GameObject scrub = Prefab<ScrubGreen>("InGameObjects/Decorations/ScrubGreen");
        scrub.AddComponent<ObjectSorting>();
        Sprite(Build.Obj("Sprite", scrub.transform), "ScrubGreen");
    }
}
