using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boot scene, "company" (the persistent managers and the logo) and "Menu" (the island map, the
/// gems, the collectible album and the maths zones), with their animation clips.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// One language button is built per code, in this order.
    /// </summary>
    static readonly string[] Languages = { "en", "es", "fr", "de", "it", "pt", "sv", "ru", "ko" };
    /// <summary>
    /// Each name becomes a child AudioSource of MusicManager, named exactly as written here, spaces
    /// included.
    /// </summary>
    static readonly string[] MusicClips = { "walk", "run", "jump", "splash", "pain", "coin", "key", "door", "break wood",
        "break ceramic", "cannon fire", "plant", "parrot attack", "loading music", "loading gem", "loading laught",
        "loading seagull", "math refill", "math sweep", "math wrong", "math correct", "victory", "math",
        "VictoryMathGame", "VictoryQTE", "Sea1", "Sea2", "Sea3", "Sea4", "Sea5" };
    /// <summary>
    /// Indexed by level in Album, so it needs at least as many entries as GameAssets.Levels.
    /// </summary>
    static readonly string[] CollectibleTexts = { "Shell", "Feather", "Compass", "Pearl" };

    static void RegisterStart()
    {
        Engine.RegisterScene(Program.BootScene, BuildBoot);
        Engine.RegisterScene("company", BuildCompany);
        Engine.RegisterScene("Menu", BuildMenu);

        // Clips are keyed "Controller/Clip", where the first part matches the controller name
        // given to Build.Anim (Boot, Curtains, GemStone, Album).
        Animator.AddClip("Boot/Loading", (2f, "CargaRetardada"));
        Animator.AddClip("Curtains/FadeInLoadingCanvas", (1f, "animCurtainsAreClosed"));
        Animator.AddClip("Curtains/FadeInLoadingCanvasWithScene", (0.5f, "animStartSceneAnim"), (1.5f, "animCurtainsAreClosed"));
        Animator.AddClip("Curtains/FadeOutLoadingCanvas", (1f, "animCurtainsAreOpened"));
        Animator.AddClip("Curtains/FadeOutLoadingCanvasWithScene", (1f, "animCurtainsAreOpened"));
        Animator.AddClip("GemStone/ConvertToFull", (1f, "animShakingEnded"));
        Animator.AddClip("Album/GoNextPages", (0.3f, "disappearCollectibles"), (0.6f, "appearCollectibles"), (1f, "turningPageAnimEnd"));
        Animator.AddClip("Album/GoPreviousPage", (0.3f, "disappearCollectibles"), (0.6f, "appearCollectibles"), (1f, "turningPageAnimEnd"));
        Animator.AddClip("Album/Intro", (0.5f, "playFoundCollectible"), (0.8f, "startFoundCollectibleFX"), (2f, "stopFoundCollectibleFX"));
    }

    static void BuildBoot()
    {
        Build.MainCamera();
        GameObject loading = Build.Obj("Loading");
        loading.AddComponent<LoadCompany>()._loading = Build.Obj("LoadingImage", loading.transform);
        // Plays the "Boot/Loading" clip registered above.
        Build.Anim(loading, "Boot", "Loading");
    }

    static void BuildCompany()
    {
        Build.MainCamera();

        GameManager gameManager = Build.Obj("GameManager").AddComponent<GameManager>();
        gameManager.listOfAllLevel = GameAssets.AllLevels;

        GameObject curtainsGO = Build.Obj("Curtains");
        CurtainsManager curtains = curtainsGO.AddComponent<CurtainsManager>();
        Build.Anim(curtainsGO, "Curtains");
        curtains.loadingCanvas = Build.Obj("LoadingCanvas", curtainsGO.transform);
        curtains.loadingScene = Build.Obj("LoadingScene", curtains.loadingCanvas.transform);
        curtains.villianAnimator = Build.Anim(Build.Obj("Villain", curtains.loadingScene.transform), "Villain");
        curtains.imageToRotate = Build.Obj("LoadingImage", curtains.loadingCanvas.transform).transform;

        TranslationManager translation = Build.Obj("TranslationManager").AddComponent<TranslationManager>();
        // Only "ru" and "ko" get a font of their own here; the other codes in Languages have none.
        translation.FuentesIdioma = new[]
        {
            new TranslationManager.FuenteIdioma { Idioma = "ru", Fuente = new Font { name = "CyrillicFont" } },
            new TranslationManager.FuenteIdioma { Idioma = "ko", Fuente = new Font { name = "KoreanFont" } },
        };

        GameObject logo = Build.Obj("Logo");
        logo.AddComponent<AudioSource>();
        // The logo carries two AudioSources: its own, and the one on the "Voice" child that is
        // handed to the script.
        logo.AddComponent<LogoScript>()._vozEntrada = Build.Obj("Voice", logo.transform).AddComponent<AudioSource>();

        GameObject music = Build.Obj("MusicManager");
        music.AddComponent<MusicManager>();
        foreach (string clip in MusicClips)
        {
            // Created as children of MusicManager, in the order of MusicClips.
            Build.Obj(clip, music.transform).AddComponent<AudioSource>();
        }
    }

    static void BuildMenu()
    {
        Build.MainCamera();
        Build.Label("Title", null, "Treasure Islands", true);

        MenuUIManager menu = Build.Obj("MenuUIManager").AddComponent<MenuUIManager>();
        menu.spyglassText = Build.Label("SpyglassCounter", null, "0");
        // It starts hidden; the close button below hides it again.
        menu.fullVersionScreenGO = Build.Obj("FullVersion", null, 0, 0, false);
        Build.Label("FullVersionText", menu.fullVersionScreenGO.transform, "Full version", true);
        Build.Button("CloseFullVersion", menu.fullVersionScreenGO.transform, () => menu.fullVersionScreenGO.SetActive(false));

        // The route the boat sails from the harbour to the first island, drawn as the menu opens.
        GameObject boatRoute = Build.Obj("BoatRoute");
        boatRoute.AddComponent<LineRenderer>();
        boatRoute.AddComponent<MapRoute>().drawSpeed = 4;
        Build.Obj("Harbour", boatRoute.transform, -8, -3);
        Build.Obj("Bay", boatRoute.transform, -8, 0);
        // Island1 is placed where LevelContainer1 stands: x = -6 + 4·0 = -6, y = 1.
        Build.Obj("Island1", boatRoute.transform, -6, 1);

        // Islands on the map, each a button, in a row from the west.
        GameObject dashPrefab = Engine.NewPrefab("Dash");
        dashPrefab.AddComponent<Image>();
        List<LevelContainer> islands = new List<LevelContainer>();
        for (int i = 0; i < GameAssets.Levels.Count; i++)
        {
            // Islands are 4 units apart, from x = -6: four levels give -6, -2, 2 and 6.
            islands.Add(Island("LevelContainer" + (i + 1), GameAssets.Levels[i], -6 + 4 * i, dashPrefab));
        }
        // Needs at least one level, or indexing the first island throws.
        islands[0].isTheFirstLevel = true;
        // Each island unlocks only the next one, so the map opens as a chain from west to east.
        for (int i = 0; i + 1 < islands.Count; i++)
        {
            islands[i].islandsToUnlock = new List<LevelContainer> { islands[i + 1] };
        }
        // The last island unlocks nothing, which also covers a map with a single island.
        islands[islands.Count - 1].islandsToUnlock = new List<LevelContainer>();

        // Two gem stones, each holding the gems of two islands.
        menu.gemStones = new List<GemStone>();
        // Two stones of two gems use levels 1 to 4, so at least four levels are needed, and any
        // level after the fourth gets no gem slot.
        for (int s = 0; s < 2; s++)
        {
            GameObject stoneGO = Build.Obj("GemStone" + (s + 1), null, -3 + 6 * s, -4);
            GemStone stone = stoneGO.AddComponent<GemStone>();
            Build.Anim(stoneGO, "GemStone");
            stone.stoneFX = Build.Obj("StoneFX", stoneGO.transform);
            stone.gemContainerList = new List<GemContainer>();
            // Stone s holds gems 2s and 2s+1: stone 1 takes levels 1 and 2, stone 2 levels 3 and
            // 4.
            for (int g = 2 * s; g < 2 * s + 2; g++)
            {
                // g % 2 offsets the second gem of each stone by one unit to the right of the
                // first.
                GameObject gemGO = Build.Obj("Gem" + (g + 1), stoneGO.transform, g % 2, 0);
                GemContainer gem = gemGO.AddComponent<GemContainer>();
                gem.gem = GameAssets.Levels[g].gemForThisLevel;
                gem.gemUIImage = gemGO.AddComponent<Image>();
                Build.Obj("FxGema", gemGO.transform);
                stone.gemContainerList.Add(gem);
            }
            menu.gemStones.Add(stone);
        }

        // The maths zones: one button per operation, and the tab that lights up.
        menu.mathzoneTabAnimator = Build.Anim(Build.Obj("MathZoneTab"), "MathZoneTab");
        foreach (MathSettingsSO zone in GameAssets.MathZones)
        {
            // The click handler is set after the button is built, because ButtonPressed belongs to
            // a component that is only added to the returned object.
            MathGameFromMenu mathGame = Build.Button(zone.name, menu.mathzoneTabAnimator.transform, null).AddComponent<MathGameFromMenu>();
            mathGame._mathSettings = zone;
            mathGame.GetComponent<ClickHandler>().onClick = mathGame.ButtonPressed;
            Build.Label("Label", mathGame.transform, zone.nameForAnalytics, true);
        }

        Album(menu);

        foreach (string language in Languages)
        {
            string code = language;
            // Each button's lambda captures its own code.
            Build.Button("Lang_" + code, null, () => TranslationManager.Instance.CambiarIdioma(code));
        }
    }

    static LevelContainer Island(string name, LevelSO level, float x, GameObject dashPrefab)
    {
        GameObject go = Build.Obj(name, null, x, 1);
        go.AddComponent<Image>();
        LevelContainer island = go.AddComponent<LevelContainer>();
        // LevelContainer is added before the ClickHandler, so its method can be bound here.
        go.AddComponent<ClickHandler>().onClick = island.ButtonLevelPressed;
        island.level = level;
        island.levelName = Build.Label("Name", go.transform, level.levelNameInSelectorEnglish, true);

        GameObject route = Build.Obj("Route", go.transform);
        island.mapRouteScript = route.AddComponent<MapRouteSprite>();
        island.mapRouteScript.dashPrefab = dashPrefab;
        Build.Obj("From", route.transform);
        // "To" is 4 units right, the spacing between islands, so a route ends at the next island.
        Build.Obj("To", route.transform, 4, 0);

        // The chest starts hidden.
        island.chestGO = Build.Obj("Chest", go.transform, 0, 0, false);
        island.chestAnimator = Build.Anim(island.chestGO, "MenuChest");
        island.priceGO = Build.Obj("Price", go.transform);
        island.priceNumberText = Build.Label("PriceNumber", island.priceGO.transform, "");
        island.precioAnimator = Build.Anim(island.priceGO, "Price");
        island.nieblaGO = Build.Obj("Fog", go.transform);
        island.nieblaAnimator = Build.Anim(island.nieblaGO, "Fog");
        island.challengeGO = Build.Obj("Challenge", go.transform);
        Build.Obj("ChallengeIndicator", island.challengeGO.transform).AddComponent<Image>();
        island.challengeResultText = Build.Label("ChallengeResult", island.challengeGO.transform, "0");
        return island;
    }

    static void Album(MenuUIManager menu)
    {
        GameObject zoom = menu.zoomScreenGO = Build.Obj("CollectibleZoom", null, 0, 0, false);
        menu.zoomPlacardSprite = Build.Obj("Placard", zoom.transform).AddComponent<SpriteRenderer>();
        menu.zoomCollectibleType = Build.Mesh("Type", zoom.transform, "");
        menu.zoomCollectibleName = Build.Mesh("Name", zoom.transform, "");
        Build.Button("CloseZoom", zoom.transform, () => zoom.SetActive(false));

        GameObject albumGO = Build.Obj("Album", null, 0, 0, false);
        CollectibleAlbum album = menu.collectibleAlbum = albumGO.AddComponent<CollectibleAlbum>();
        // A layer mask with only the buttons layer's bit set: layer 5 would give 32. The slot
        // boxes below sit on that layer.
        albumGO.AddComponent<CollectibleAlbumInput>().mascaraBotones = 1 << Build.ButtonsLayer;
        album.albumAnimator = Build.Anim(albumGO, "Album");
        album.page1GO = Build.Obj("Page1", albumGO.transform);
        album.page2GO = Build.Obj("Page2", albumGO.transform);
        album.page3GO = Build.Obj("Page3", albumGO.transform);
        album.nextPageGO = Build.Button("NextPage", albumGO.transform, album.buttonNextPage);
        album.previousPageGO = Build.Button("PreviousPage", albumGO.transform, album.buttonPreviousPage);
        album.foundCollectibleFX = Build.Obj("FoundCollectibleFX", albumGO.transform).AddComponent<ParticleSystem>();
        Build.Button("CloseAlbum", albumGO.transform, () => albumGO.SetActive(false));
        Build.Button("AlbumButton", null, () => albumGO.SetActive(true));

        // Pages 1 and 2 make the first spread, page 3 the second; each slot is tapped to zoom.
        GameObject[] pages = { album.page1GO, album.page2GO, album.page3GO, album.page3GO };
        for (int i = 0; i < GameAssets.Levels.Count; i++)
        {
            // Slots sit 2 units apart from x = -3: -3, -1, 1 and 3.
            GameObject slot = Build.Obj("Collectible" + (i + 1), pages[i].transform, -3 + 2 * i, 2);
            CollectibleContainer container = slot.AddComponent<CollectibleContainer>();
            container.collectible = GameAssets.Levels[i].collectibleForThisLevel;
            // Levels 1 and 2 are on the first spread, every later level on the second.
            container.pairOfPagesNumber = i < 2 ? 1 : 2;
            container.collectibleSpriteRenderer = Build.Obj("Sprite", slot.transform).AddComponent<SpriteRenderer>();
            Build.Obj("FxCollectible", slot.transform);
            container.collectibleContainerAnimator = Build.Anim(slot, "CollectibleContainer");
            container.placardSprite = Build.Obj("Placard", slot.transform).AddComponent<SpriteRenderer>();
            // The placard sprite is named after the collectible's text, e.g. "PlacardShell".
            container.placardSprite.sprite = Build.Blank("Placard" + CollectibleTexts[i]);
            container.collectibleType = Build.Mesh("Type", slot.transform, "Treasure", true);
            container.collectibleName = Build.Mesh("Name", slot.transform, CollectibleTexts[i], true);
            slot.AddComponent<CollectibleButton>();
            // The hit box is on the buttons layer so the album's input mask reaches it.
            Build.Box(slot, Build.ButtonsLayer, 1.5f, 1.5f);
            album.collectiblesContainers.Add(container);
        }
    }
}
