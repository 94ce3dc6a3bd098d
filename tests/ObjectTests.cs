using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The level's objects and winning a level (L9 to L15, L19 with M5), each played through the host from
/// the menu's first island: boxes and the vase to the south-east of the spawn point, the key and its door
/// to the south, coins, a wall and the chest to the north-east, switches, their barrier and the hazards
/// to the south-west. Then the rules they rest on.
/// </summary>
public class ObjectTests
{
    // The island's map is loaded and the player holds the pad (its centre at (-6.5, 4.05)); later presses
    // find it where the camera has gone, 6.5 to its left and 2.5 below.
    const string Pad = "wait 6\nclick LevelContainer1\nwait 6\npress -6.5 4.05\n";

    // North-east to the chest, and a tap opens it: the level is won.
    internal const string ToTheChest = Pad + "drag -5.645 4.332\nwait 0.9\nrelease\nwait 0.1\ntap 5.97 7.2\n";

    static int Count(string output, string pattern) { return Regex.Matches(output, pattern).Count; }

    [Fact]
    public void BreakingABoxAndABarrelDropsCoinsAndOpensTheWay()
    {
        string output = HostRun.Play(Pad + "drag -5.62 3.85\nwait 0.48\nrelease\nwait 4.1\nshow Box(Clone)/HighlightHalo\ntap 1.99 4.91\nlook\nwait 0.7\nlook\nshow break wood\n"
            + "tap 3.98 4.91\nwait 0.7\nshow Barrel(Clone)\nshow Coin(Clone)\nwait 1.5\nshow Box(Clone)\npress -3.58 3.68\ndrag -4.26 3.09\nwait 0.3\nrelease\nlook\n", "--seed", "1");
        // Its halo's glow stays within its bounds as the sine goes below zero.
        Assert.Contains("Box(Clone)/HighlightHalo: active at (1.99, 4.41) sprite Halo color 1,1,1,0.41", output);
        Assert.Contains("Player: ATTACKING at (2.92, 5.18)", output);
        Assert.Contains("Player: ON_LAND at (2.92, 5.18)", output);
        Assert.Contains("break wood: active at (0, 0) playing", output);
        Assert.Contains("Barrel(Clone): active at (3.98, 4.41) animator DestroyBarrel", output);
        // The three coins of the map and two from each, out of the pool.
        Assert.Equal(7, Count(output, @"Coin\(Clone\): active"));
        Assert.Contains("No object Box(Clone)", output);
        // Where the box stood.
        Assert.Contains("Player: ON_LAND at (1.53, 4.49)", output);
    }

    [Fact]
    public void ATappedWallCrumblesAndLetsThePlayerThrough()
    {
        string output = HostRun.Play(Pad + "drag -5.746 4.541\nwait 0.8\nrelease\nwait 1.5\npress -2.55 5.54\ndrag -2.55 6.44\nwait 0.4\nrelease\nwait 0.1\nlook\n"
            + "tap 3.98 8.34\nshow BreakableWall(Clone)\nshow BreakableWall(Clone)/NonPassable\nwait 1\npress -2.47 5.73\ndrag -2.47 6.63\nwait 0.3\nrelease\nlook\n");
        // Held off below the wall, then through where it stood.
        Assert.Contains("Player: ON_LAND at (4.03, 7.24) floor 0 health 3 coins 1\n  near: BreakableWall(Clone)", output);
        Assert.Contains("BreakableWall(Clone): active at (3.98, 7.84) animator Destroy", output);
        Assert.Contains("BreakableWall(Clone)/NonPassable: inactive", output);
        Assert.Contains("Player: ON_LAND at (4.03, 8.3)", output);
    }

    [Fact]
    public void WalkingOverCoinsPicksThemUp()
    {
        string output = HostRun.Play(Pad + "drag -5.645 4.332\nwait 0.8\nrelease\nwait 0.1\nlook\nshow Coin(Clone)\nshow coin\n");
        Assert.Contains("Player: ON_LAND at (4.59, 6.43) floor 0 health 3 coins 3", output);
        // A coin taken goes back to rest once its pick-up clip ends; the last is still playing it.
        Assert.Contains("Coin(Clone): inactive at (2.5, 6.2) animator Idle", output);
        Assert.Contains("Coin(Clone): active at (4.5, 6.6) animator PickUpCoin", output);
        Assert.Contains("coin: active at (0, 0) playing", output);
    }

    [Fact]
    public void TheVaseDropsTheCollectibleUntilItIsWon()
    {
        string script = Pad + "drag -5.6 4.05\nwait 1\nrelease\nwait 0.1\ntap 5.97 4.91\nwait 1\nshow Vase(Clone)\nshow break ceramic\nshow Collectible(Clone)/Pivote/Sprite\nshow Coin(Clone)\n"
            + "press -0.76 4.06\ndrag -0.76 3.16\nwait 0.4\nrelease\nlook\nshow Collectible(Clone)\nwait 1\nshow Collectible(Clone)\n";
        string output = HostRun.Play(script);
        Assert.Contains("Vase(Clone): active at (5.97, 4.41) animator DestroyVase", output);
        Assert.Contains("break ceramic: active at (0, 0) playing", output);
        Assert.Contains("Collectible(Clone)/Pivote/Sprite: active at (5.97, 5.01) sprite CollectibleShell", output);
        Assert.Equal(3, Count(output, @"Coin\(Clone\): active"));
        // Picked up where the vase stood.
        Assert.Contains("Player: ON_LAND at (5.97, 4.17) floor 0 health 3 coins 0 collectible found", output);
        Assert.Contains("Collectible(Clone): active at (5.97, 4.41) animator PickUpCollectible", output);
        Assert.Contains("No object Collectible(Clone)", output);

        // Once won, the vase gives its coins instead.
        output = HostRun.Play(script, "--prefs", MenuTests.Prefs(() => DataManager.SetCollectibleStatus("CollectibleShell", true)));
        Assert.Contains("No object Collectible(Clone)/Pivote/Sprite", output);
        Assert.Equal(5, Count(output, @"Coin\(Clone\): active"));
        Assert.DoesNotContain("collectible found", output);
    }

    [Fact]
    public void TheKeyGoesToTheHudAndOpensItsDoor()
    {
        string output = HostRun.Play(Pad + "drag -6.323 3.167\nwait 0.9\nrelease\nlook\nshow Key(Clone)\nwait 2\nshow HUD/KeySlot1\nshow ObjectiveArrow/Arrow\n"
            + "press -5.67 1.67\ndrag -4.82 1.375\nwait 0.2\nrelease\nwait 0.1\ntap 1.99 2.62\nshow Door(Clone)\nwait 1.1\nshow ObjectiveArrow/Arrow\nshow HUD/KeySlot1\nshow Key(Clone)\n"
            + "press -4.47 1.42\ndrag -4.47 0.52\nwait 0.3\nrelease\nlook\n");
        // The game holds still while the key flies to its slot, then the arrow points to the door.
        Assert.Contains("Player: PAUSE at (0.84, 3.15)", output);
        Assert.Contains("Key(Clone): active at (1, 2.69) animator PlayerEntered", output);
        Assert.Matches(@"HUD/KeySlot1: active at \(.*\) sprite Key color", output);
        Assert.Contains("ObjectiveArrow/Arrow: active", output);
        Assert.Contains("No object Key(Clone)", output);
        Assert.Contains("Door(Clone): active at (1.99, 2.12) animator Open", output);
        Assert.Contains("ObjectiveArrow/Arrow: inactive", output);
        Assert.Matches(@"HUD/KeySlot1: active at \(.*\) sprite Key \(hidden\)", output);
        // Through the doorway.
        Assert.Contains("Player: ON_LAND at (2.11, 1.84)", output);
    }

    [Fact]
    public void TheBarrierOpensOnceBothSwitchesArePressedAndTheCameraGoesToSeeIt()
    {
        string output = HostRun.Play(Pad + "drag -6.703 3.173\nwait 1.1\nrelease\nwait 1.5\ntap -0.995 2.045\nwait 0.5\nlook\nshow Barrier(Clone)/NonPassable\n"
            + "tap -1.99 2.62\nlook\nwait 1.2\nshow Main Camera\nshow Barrier(Clone)\nshow Barrier(Clone)/NonPassable\nwait 2\nlook\nshow Main Camera\n");
        // One switch of two: the barrier stays shut.
        Assert.Contains("Player: ON_LAND at (-1.49, 1.87) floor 0 health 3 coins 0\n  near: Switch(Clone)\n", output);
        Assert.Contains("Barrier(Clone)/NonPassable: active", output);
        // Both: the camera travels to the barrier, which opens, and back.
        Assert.Contains("Player: CINEMATIC", output);
        Assert.Contains("Main Camera: active at (-4.98, 4.84)", output);
        Assert.Contains("Barrier(Clone): active at (-4.98, 3.84) animator Open", output);
        Assert.Contains("Barrier(Clone)/NonPassable: inactive", output);
        Assert.Contains("Player: ON_LAND at (-1.49, 1.87) floor 0 health 3 coins 0\n> show Main Camera\nMain Camera: active at (-1.48, 2.88)", output);
    }

    [Fact]
    public void TheMineGoesOffTheCannonsFireAtTheStopperAndTheSpikedBallPatrols()
    {
        string output = HostRun.Play(Pad + "drag -6.902 3.245\nwait 0.75\nrelease\nwait 0.1\nlook\nshow Mine(Clone)\nshow MovingSpikedBall(Clone)\nwait 1\n"
            + "show Cannon(Clone)\nshow cannon fire\nwait 1\nlook\nshow Mine(Clone)\nshow MovingSpikedBall(Clone)\nwait 1\nshow Mine(Clone)\nshow CannonBall(Clone)\n");
        // On the mine, in the cannons' range: its fuse burns, they fire.
        Assert.Contains("Player: ON_LAND at (-2.04, 3.22) floor 0 health 3 coins 0\n  near: CannonGroup(Clone), Mine(Clone)", output);
        Assert.Contains("Mine(Clone): active at (-1.99, 3.26) animator PlayerEntered", output);
        Assert.Contains("Cannon(Clone): active at (-6, 2.5) animator CannonFireE", output);
        Assert.Contains("cannon fire: active at (0, 0) playing", output);
        // It blows up under the player, who is thrown back, and is gone.
        Assert.Contains("Player: TAKING_DAMAGE at (-0.96, 3.83) floor 0 health 2", output);
        Assert.Contains("Mine(Clone): active at (-1.99, 3.26) animator Explode", output);
        Assert.Contains("No object Mine(Clone)", output);
        // The ball fired as the level began and two fired since, each stopped short of the player.
        Assert.Equal(3, Count(output, @"CannonBall\(Clone\): inactive at \(-2.9, 2.8\)"));
        Assert.Contains("MovingSpikedBall(Clone): active at (-3.69, 2.27)", output);
        Assert.Contains("MovingSpikedBall(Clone): active at (-3.14, 2.6)", output);
    }

    [Fact]
    public void OpeningTheChestWinsTheLevelAndTheMapShowsIt()
    {
        string script = ToTheChest + "wait 1.6\nlook\nshow HUD\nshow Chest(Clone)/Gem\nshow Crystal(Clone)\n"
            + "wait 6\nshow GemStone1/Gem1\nshow LevelContainer1/Chest\nshow LevelContainer2/Fog\nprefs\n";
        string output = HostRun.Play(script);
        Assert.Contains("Player: CINEMATIC at (5.14, 6.54) floor 0 health 3 coins 3", output);
        Assert.Contains("HUD: inactive", output);
        Assert.Contains("Chest(Clone)/Gem: active at (5.97, 7.3) sprite GemPlus", output);
        Assert.Equal(2, Count(output, @"Crystal\(Clone\): active at .* animator Explode"));
        Assert.Contains("Analytics: F_NivelSuperado_Turtle Island Muertes=0", output);
        Assert.Contains("Scene loaded: Menu", output);
        // Back on the map: the gem won, the next island open, the coins banked.
        Assert.Contains("GemStone1/Gem1: active at (-3, -4) image color 1,1,1,1", output);
        Assert.Contains("LevelContainer1/Chest: active at (-6, 1) animator cofreAbierto", output);
        Assert.Contains("LevelContainer2/Fog: inactive", output);
        Assert.Contains("Coins = 3\n", output);
        Assert.Contains("Gem_GemTurtle = 1\n", output);
        Assert.Contains("LevelBlocked_Level2 = 0\n", output);

        // The second gem of a stone fills it: it shakes and turns green; the island's found
        // collectible is shown in the album.
        string prefs = MenuTests.Prefs(() => { DataManager.SetGemStatus("GemParrot", true); DataManager.SetCollectibleStatus("CollectibleShell", true); });
        output = HostRun.Play(script + "wait 1\nshow GemStone1\nshow GemStone1/Gem2\nshow Album\nshow Album/Page1/Collectible1\n", "--prefs", prefs);
        Assert.Contains("GemStone1: active at (-3, -4) animator ConvertToFull", output);
        Assert.Contains("GemStone1/Gem2: active at (-2, -4) image color 0,1,0,1", output);
        Assert.Contains("Album: active at (0, 0) animator Intro", output);
        Assert.Contains("Album/Page1/Collectible1: active at (-3, 2) animator foundCollectible", output);

        // A collectible of the second spread opens the album there, and its previous arrow goes back to the first.
        prefs = MenuTests.Prefs(() => { DataManager.SetLevelBlockedStatus("Level3", false); DataManager.SetLevelPlayableStatus("Level3", true); DataManager.SetCollectibleStatus("CollectibleCompass", true); });
        output = HostRun.Play(script.Replace("LevelContainer1", "LevelContainer3") + "wait 1\nshow Album/Page3\nclick PreviousPage\nwait 1.5\nshow Album/Page1\n", "--prefs", prefs);
        Assert.Contains("Album/Page3: active", output);
        Assert.Contains("Album/Page1: active", output);
    }

    [Fact]
    public void ADoorWithoutItsKeyStaysShutAndInTheWay()
    {
        string output = HostRun.Play(Pad + "drag -6.205 3.2\nwait 0.84\nrelease\nwait 0.1\ntap 1.99 2.62\nwait 1.1\nshow Door(Clone)\npress -4.91 1.43\ndrag -4.91 0.53\nwait 0.3\nrelease\nlook\n");
        Assert.Contains("Door(Clone): active at (1.99, 2.12) animator \n", output);
        Assert.Contains("Player: ON_LAND at (1.65, 2.72) floor 0 health 3 coins 0\n  near: Door(Clone)", output);
    }
}
