using Xunit;

/// <summary>
/// The boat and the sea (L17, L18) on Parrot Island's map, played through the host from the menu with
/// saved progress that makes the island playable; then boarding by a jump, and the boat tapped again
/// after landing.
/// </summary>
public class SeaTests
{
    // The island's map is loaded, the camera has settled over the player at the spawn point on the
    // west island: the pad's centre is at (-16.44, 7.48), the embark button at (-3.05, 8.98).
    const string Level = "wait 6\nclick LevelContainer2\nwait 6\n";
    // Walks east onto the west dock, beside the moored boat.
    const string WalkToTheDock = "press -16.44 7.48\ndrag -15.5 7.48\nwait 0.6\nrelease\nwait 0.5\n";
    const string ToTheDock = Level + WalkToTheDock;
    // From the dock by the embark button, north past the plant, then south-east into the bombardment zone.
    const string ToTheBombs = "tap -0.15 8.99\nwait 1.5\npress -10.28 7.18\ndrag -10.28 9.18\nwait 0.5\nrelease\nwait 0.8\nlook\nshow CarnivorousPlant(Clone)\n"
        + "press -8.93 7.83\ndrag -7.96 6.08\nwait 3\nrelease\nshow BombardWarning\nwait 2\nlook\nwait 2.5\nlook\nshow Boat(Clone)\n";

    static string Progress()
    {
        return MenuTests.Prefs(() =>
        {
            DataManager.SetGemStatus("GemTurtle", true);
            DataManager.SetLevelBlockedStatus("Level2", false);
            DataManager.SetLevelPlayableStatus("Level2", true);
        });
    }

    [Fact]
    public void TheBoatIsBoardedAtADockSailedAcrossAndLeftAtTheOtherDock()
    {
        string output = HostRun.Play(ToTheDock + "look\nshow Boat(Clone)/HighlightHalo\ntap -3.97 8.99\nwait 1.4\nlook\n"
            + "press -9.46 7.15\ndrag -7.46 7.15\nwait 3\nrelease\nwait 0.1\nlook\ntap 11.9 8.44\nwait 1\nlook\n", "--prefs", Progress());
        Assert.Contains("Scene loaded: LevelScene", output);
        Assert.Contains("Player: ON_LAND at (-6.28, 8.99) floor 0 health 3 coins 0\n  near: Dock(Clone)", output);
        Assert.Contains("Boat(Clone)/HighlightHalo: active", output);
        Assert.Contains("Player: ON_SEA at (-2.35, 8.92) floor 0 health 3 coins 0", output);
        // Both aquatic coins picked up on the way; land stops the boat short of the east dock.
        Assert.Contains("Player: ON_SEA at (4.02, 8.96) floor 0 health 3 coins 2", output);
        Assert.Contains("Player: ON_LAND at (5.97, 8.99) floor 0 health 3 coins 2\n  near: Dock(Clone)", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void ThePlantAndTheBombsSinkTheBoatWhichComesBackToItsDock()
    {
        // The embark button does nothing away from the dock; at the dock it boards.
        string output = HostRun.Play(Level + "tap -3.05 8.98\nwait 1.5\nlook\n" + WalkToTheDock + ToTheBombs + "show BombardWarning\nwait 2\nlook\nshow HUD/Heart1\n", "--prefs", Progress());
        Assert.Contains("Player: ON_LAND at (-9.95, 8.99) floor 0 health 3 coins 0\n", output);
        Assert.Contains("Player: ON_SEA at (-2.49, 9.84) floor 0 health 2 coins 0", output);
        Assert.Contains("CarnivorousPlant(Clone): active at (-2, 11) animator PlayerEntered", output);
        Assert.Contains("BombardWarning: active", output);
        Assert.Contains("Player: ON_SEA at (2.26, 5.39) floor 0 health 1", output);
        Assert.Contains("Player: ON_SEA at (2.26, 5.38) floor 0 health 0", output);
        Assert.Contains("Boat(Clone): active at (2.26, 5.08) animator BarcoMorir", output);
        Assert.Contains("BombardWarning: inactive", output);
        // BarcoMorir ends in boatDestroyed: back at the west dock with full health.
        Assert.Matches(@"Player: ON_SEA at \(-3\.\d+, 8\.\d+\) floor 0 health 3", output);
        Assert.EndsWith("sprite Heart color 1,1,1,1\n", output);

        // After another level has been won, this level's bombs still come from its own pool.
        output = HostRun.Play(ObjectTests.ToTheChest + "wait 2\n" + ToTheDock + ToTheBombs, "--prefs", Progress());
        Assert.Contains("Boat(Clone): active at (2.26, 5.08) animator BarcoMorir", output);
    }

    [Fact]
    public void AJumpFromTheDockBoardsAndTheBoatCanBeTappedAgainAfterLanding()
    {
        string output = HostRun.Play(ToTheDock + "tap -0.15 6.99\nwait 1\nlook\npress -10.26 7.19\ndrag -12.26 7.19\nwait 1.5\nrelease\nwait 0.1\ntap 4.66 8.39\nwait 1\nlook\n"
            + "show Boat(Clone)/PressablePart\ntap -4.14 8.97\nwait 1\nlook\n", "--prefs", Progress());
        Assert.Contains("Player: ON_SEA at (-2.47, 8.91)", output);
        Assert.Contains("Player: ON_LAND at (-5.97, 8.99) floor 0 health 3 coins 0\n  near: Dock(Clone)", output);
        Assert.Contains("Boat(Clone)/PressablePart: active", output);
        Assert.EndsWith("Player: ON_SEA at (-2.38, 8.95) floor 0 health 3 coins 0\n", output);
    }
}
