using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The level on land (L1 to L8, L16, and the help bubble and camera of M12), each played through the
/// host from the menu: the first island, then the pad, the jump button and taps. Then the map
/// reader's errors.
/// </summary>
public class LevelTests
{
    // The island's map is loaded and the camera has settled over the player at the spawn point:
    // the pad's centre is then at (-6.5, 4.05) and the jump button at (6.89, 3.55).
    const string Level = "wait 6\nclick LevelContainer1\nwait 6\n";
    /// <summary>
    /// Pad tests press the pad's centre first, so each later drag point is an offset from (-6.5,
    /// 4.05).
    /// </summary>
    const string Pad = Level + "press -6.5 4.05\n";

    [Fact]
    public void TheIslandLoadsItsMapAndPlacesThePlayer()
    {
        string output = HostRun.Play(Level + "look\nshow Floor1/Tile 39\nshow Floor0/Tile 60/Decorations/Decoration 2\nshow Water/Surface\nshow LoadingCanvas\n");
        Assert.Contains("Scene loaded: LevelScene", output);
        Assert.Contains("Entrada activada", output);
        Assert.Contains("Analytics: F_Nivel_Turtle Island Resultado=entra", output);
        Assert.Contains("Player: ON_LAND at (0, 5.55) floor 0 health 3 coins 0", output);
        Assert.Contains("Floor1/Tile 39: active at (-1.99, 5.55) sprite TileRock color 0.9,0.9,0.85,1", output);
        Assert.Contains("Decoration 2: active at (-4.98, 6.87) sprite Grass", output);
        Assert.Contains("Water/Surface: active at (0, 5) sprite WaterTropical", output);
        Assert.Contains("LoadingCanvas: inactive", output);
    }

    [Fact]
    public void AHalfDragWalksAFullDragRunsAndTheFogFollows()
    {
        // A drag to -5.6 is 0.9 right of centre, a half drag, and the player walks 2.9. A drag to
        // -2 is 4.5 right, and the player runs 3.44 more in the next half second.
        string output = HostRun.Play(Pad + "drag -5.6 4.05\nwait 0.5\nlook\ndrag -2 4.05\nwait 0.5\nrelease\nlook\nshow UpperFog\n");
        Assert.Contains("Player: ON_LAND at (2.9, 5.56) floor 0", output);
        Assert.Contains("Player: ON_LAND at (6.34, 5.56) floor 0", output);
        // The fog takes the player's x, 6.34.
        Assert.Contains("UpperFog: active at (6.34, 14)", output);
    }

    [Fact]
    public void TheJumpButtonJumpsAndAOneFloorStepIsClimbedByItself()
    {
        string output = HostRun.Play(Level + "tap 6.9 3.55\nwait 0.3\nlook\nwait 1.2\nlook\n");
        Assert.Contains("Player: ON_LAND at (0, 9.39) floor 6", output);
        Assert.Contains("Player: ON_LAND at (0, 10.33) floor 0", output);

        // A 0.9 drag left walks onto the next floor up without the jump button: floor 1 at y 5.97,
        // against 5.55 at the spawn.
        output = HostRun.Play(Pad + "drag -7.4 4.05\nwait 0.8\nrelease\nlook\n");
        Assert.Contains("Player: ON_LAND at (-4.35, 5.97) floor 1", output);
    }

    [Fact]
    public void AFallIntoTheWaterCostsAHeartAndRespawnsOnSafeGround()
    {
        // Heart3 is the heart hidden when health drops from 3 to 2. The respawn at (1.93, 5.56) is
        // not the level's spawn at (0, 5.55).
        string output = HostRun.Play(Pad + "drag -5.6 4.05\nwait 0.3\nrelease\nwait 3\ntap 8.7 3.55\nwait 1.2\nlook\nshow Player\nshow HUD/Heart3\nwait 1\nlook\n");
        Assert.Contains("Player: TAKING_DAMAGE at (10.76, 4.99) floor -2 health 2", output);
        Assert.Contains("animator CaerAgua", output);
        Assert.Contains("HUD/Heart3: active at (2.51, 11.65) sprite Heart (hidden)", output);
        Assert.Contains("Player: ON_LAND at (1.93, 5.56) floor 0 health 2", output);
    }

    [Fact]
    public void AFountainTileKillsAndThePlayerRespawnsWithFullHealth()
    {
        // A 0.9 drag up walks onto the fountain tile, which takes all three hearts at once. 1.5
        // seconds later the player is back at the spawn with 3.
        string output = HostRun.Play(Pad + "drag -6.5 4.95\nwait 0.6\nrelease\nlook\nshow Player\nshow HUD/Heart1\nwait 1.5\nlook\nshow HUD/Heart1\n");
        Assert.Contains("Player: DYING at (0, 7.33) floor 0 health 0", output);
        Assert.Contains("animator Morir", output);
        Assert.Contains("sprite Heart (hidden)", output);
        Assert.Contains("Player: ON_LAND at (0, 5.55) floor 0 health 3", output);
        // The last show of Heart1 must be the visible one, after the respawn refilled health.
        Assert.EndsWith("sprite Heart color 1,1,1,1\n", output);
    }

    [Fact]
    public void ABreakableTileCrumblesAndComesBackOnRespawnAndAFountainSpoutsWhileNear()
    {
        // Health 2 at the end comes from the fall into the water, not from the crumbled tile.
        string output = HostRun.Play(Pad + "drag -5.9 4.65\nwait 0.6\nrelease\nwait 0.8\nshow Floor0/Tile 64\nlook\nwait 1.5\nshow Floor0/Tile 64\nlook\n");
        Assert.Contains("Floor0/Tile 64: active at (2.99, 6.87) sprite TileCracked (hidden)", output);
        // It no longer holds the player, who falls through to the water.
        Assert.Contains("Player: ON_LAND at (2.81, 6.89) floor -1", output);
        Assert.Contains("Floor0/Tile 64: active at (2.99, 6.87) sprite TileCracked color 1,1,1,1", output);
        Assert.Contains("Player: ON_LAND at (2.46, 6.97) floor 0 health 2", output);

        // The second half stands beside the fountain, tile 68, for 3 seconds without losing
        // health, then walks 1 down, from 6.61 to 5.61.
        output = HostRun.Play(Pad + "drag -6.5 4.95\nwait 0.3\nrelease\nlook\nwait 3\npress -6.5 5.05\ndrag -6.5 4.15\nwait 0.3\nrelease\nlook\n");
        Assert.Contains("Player: ON_LAND at (0, 6.61) floor 0 health 3 coins 0\n  near: Tile 68\n", output);
        Assert.EndsWith("Player: ON_LAND at (0, 5.61) floor 0 health 3 coins 0\n", output);
    }

    [Fact]
    public void AMovingPlatformCarriesThePlayer()
    {
        // After 3 more seconds the player is still 0.03 right of and 0.15 below the platform's
        // point, so it moved with the platform.
        string output = HostRun.Play(Pad + "drag -6.5 3.15\nwait 2\nrelease\nlook\nwait 3\nlook\nshow InGameObjects/MovingPlatform(Clone)\n");
        Assert.Contains("Player: ON_LAND at (1.03, -0.15) floor 0 health 3 coins 0\n  near: MovingPlatform(Clone)", output);
        Assert.Contains("Player: ON_LAND at (3.02, -1.3) floor 0 health 3 coins 0\n  near: MovingPlatform(Clone)", output);
        Assert.Contains("MovingPlatform(Clone): active at (2.99, -1.15)", output);
    }

    [Fact]
    public void ApproachingTheTutorialBoxHighlightsItAndATapBreaksIt()
    {
        string box = "show InGameObjects/InitialHelpBreak(Clone)";
        // The tap lands 0.5 above the box's centre at (-2.99, 7.27). It makes the player attack,
        // the box plays DestroyBox, and 2 seconds later it is gone.
        string output = HostRun.Play(Pad + "drag -7.1 4.65\nwait 0.5\nrelease\nlook\n" + box + "/HighlightHalo\nwait 1\nshow HelpBubble/Image\n"
            + "tap -2.985 7.77\nlook\n" + box + "\nwait 0.7\nlook\nwait 2\n" + box + "\n");
        Assert.Contains("near: InitialHelpBreak(Clone)", output);
        Assert.Contains("HighlightHalo: active", output);
        Assert.Contains("sprite BubbleBreakableWall color 1,1,1,0.53", output);
        Assert.Contains("Player: ATTACKING", output);
        Assert.Contains("InitialHelpBreak(Clone): active at (-2.99, 7.27) animator DestroyBox", output);
        Assert.Contains("Player: ON_LAND at (-2, 6.75)", output);
        Assert.Contains("No object InGameObjects/InitialHelpBreak(Clone)", output);
    }

    [Fact]
    public void TheTutorialPromptsShowTheirHelpAndTheSkipButtonEndsIt()
    {
        // --tutorial starts the run with the help prompts, and the jump button stays hidden until
        // the player has moved.
        string output = HostRun.Play(Level + "show InitialHelp\nshow JumpButton\nwait 2\nshow InitialHelp\n" + "press -6.5 4.05\ndrag -7.4 4.05\nwait 0.2\n"
            + "show InitialHelp\nshow JumpButton\nwait 1.4\nrelease\nshow InitialHelp\nwait 3\ntap -1.9 10.5\nshow InitialHelp\n", "--tutorial");
        Assert.Contains("InitialHelp: active at (0, 6.55) animator HelpHoldDevice", output);
        Assert.Contains("JumpButton: inactive", output);
        Assert.Contains("animator HelpMove", output);
        Assert.Contains("animator HelpJump", output);
        Assert.Contains("JumpButton: active", output);
        Assert.Contains("animator HelpFindOldMan", output);
        Assert.EndsWith("animator Idle\n", output);
    }

    [Fact]
    public void TheHelpBubbleFadesInAndOutAndTheCameraAndHudFollow()
    {
        // The bubble's alpha is read mid-fade, 0.62 fading in and 0.64 fading out, so both values
        // hang on the waits.
        string output = HostRun.Play(Pad + "drag -6.5 3.15\nwait 0.3\nrelease\nlook\nwait 1\nshow HelpBubble/Image\nshow Main Camera\nwait 2\nshow Main Camera\nshow HUD\n"
            + "press -6.5 2.95\ndrag -6.5 3.85\nwait 0.4\nrelease\nlook\nwait 0.5\nshow HelpBubble/Image\n");
        Assert.Contains("near: Checkpoint(Clone)", output);
        Assert.Contains("HelpBubble/Image: active at (0, 9.05) sprite BubbleHeart color 1,1,1,0.62", output);
        Assert.Contains("Main Camera: active at (0, 5.55)", output);
        Assert.Contains("Main Camera: active at (0, 5.44)", output);
        Assert.Contains("HUD: active at (-7.39, 9.44)", output);
        Assert.Contains("sprite BubbleHeart color 1,1,1,0.64", output);
    }

    [Fact]
    public void AMissingOrMalformedMapIsReported()
    {
        string folder = Engine.ResourcesFolder;
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        try
        {
            // Each run gets a fresh folder, so no real map answers to these names; the finally
            // block puts the real folder back.
            Engine.ResourcesFolder = Path.Combine(Path.GetTempPath(), "maps-" + Guid.NewGuid());
            Directory.CreateDirectory(Path.Combine(Engine.ResourcesFolder, "Mapas"));
            // The size is not a number, so reading this map throws rather than giving null.
            File.WriteAllText(Path.Combine(Engine.ResourcesFolder, "Mapas", "Broken.xml"), "<MapContainerXML size=\"two\">");
            Console.SetOut(log);

            Assert.Null(XMLMapDecoder.LoadMap("Nowhere"));
            Assert.Throws<InvalidOperationException>(() => XMLMapDecoder.LoadMap("Broken"));
            // This call only logs; its two messages are checked after the console is restored.
            new GameObject("Loader").AddComponent<LevelLoader>().InstantiateMap("Nowhere");

            // An object of a type the loader has no branch for is skipped, and the next one is made.
            File.WriteAllText(Path.Combine(Engine.ResourcesFolder, "Mapas", "Roots.xml"), "<MapContainerXML mapName=\"Roots\" size=\"1\" atlasTileName=\"tiles\">"
                + "<water waterType=\"1\"/><floors><floor floorNumber=\"0\"><tiles><tile id=\"0\" tileSpriteID=\"1\"/></tiles></floor></floors><objects>"
                + "<object type=\"ROOTS\" objectID=\"1\"/><object type=\"PALM_TREE\" objectID=\"2\"/></objects></MapContainerXML>");
            Scenes.Register();
            new GameObject("Loader").AddComponent<LevelLoader>().InstantiateMap("Roots");
            // The scene loads at the end of a frame, so a few frames are stepped before the
            // checks.
            for (int i = 0; i < 5; i++) Engine.Step();
            Assert.True(LevelLoader.levelIsLoaded);
            Assert.Contains(Engine.AllObjects(), o => o.name == "PalmTree(Clone)");
        }
        finally
        {
            Console.SetOut(console);
            Engine.ResourcesFolder = folder;
        }
        Assert.Contains("There is no map XML with the name Nowhere", log.ToString());
        Assert.Contains("Cannot load map Nowhere beacuse it was not found in the resources folder", log.ToString());
    }
}
