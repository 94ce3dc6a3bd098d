using System;
using System.Linq;
using Xunit;

/// <summary>
/// The quick-time events (Q3 to Q6), each played through the host from the menu: on the first island the
/// crank in the north-west, which opens the barrier on the west edge, and the rope, handle and ball
/// north of it that mend the catapult beside them, which breaks the wall to the north-east; on Parrot Island the stones
/// on the west island's north tip, whose slingshot puts the plant at sea to sleep. Then the rules of the
/// crank's and the catapult's screens.
/// </summary>
public class QuickTimeEventTests
{
    // The crank is tapped from beside it: its screen settles on the camera at (-1.1, 7.66), its wheel's
    // centre at (-3.1, 7.16) and its close button at (4.4, 11.66).
    const string ToTheCrank = "wait 6\nclick LevelContainer1\nwait 6\npress -6.5 4.05\ndrag -6.95 4.83\nwait 0.35\nrelease\nwait 1.5\ntap -0.995 7.77\nwait 1.2\n";
    // North-west, then north: over the rope and on.
    const string North = "wait 6\nclick LevelContainer1\nwait 6\npress -6.5 4.05\ndrag -7.136 4.686\nwait 0.5\nrelease\nwait 1.5\npress -8.45 5.22\ndrag -8.45 6.12\n";

    /// <summary>Turns of the crank, a finger pressed 1.4 north of the wheel's centre going round it
    /// (1.4 from it, or radius), a point every four frames: clockwise, or back.</summary>
    static string Turns(int count, bool clockwise = true, double radius = 1.4)
    {
        string[] points = Enumerable.Range(1, 8).Select(i => FormattableString.Invariant(
            $"{-3.1 + radius * Math.Sin(i * Math.PI / 4):0.##} {7.16 + radius * Math.Cos(i * Math.PI / 4):0.##}")).ToArray();
        if (!clockwise) points = points.Reverse().Skip(1).Append(points[7]).ToArray();
        string turn = string.Concat(points.Select(p => "drag " + p + "\nwait 0.05\n"));
        return "press -3.1 8.56\n" + string.Concat(Enumerable.Repeat(turn, count));
    }

    [Fact]
    public void AQuickTimeEventPausesThePlayerUntilItsScreenIsClosed()
    {
        string output = HostRun.Play(ToTheCrank + "show ManivelaQTE\npress -7.6 5.16\ndrag -6.964 4.524\nwait 0.3\nrelease\nlook\n"
            + "tap 4.4 11.66\nlook\nshow ManivelaQTE\npress -7.6 5.16\ndrag -6.964 4.524\nwait 0.3\nrelease\nlook\n");
        Assert.Contains("ManivelaQTE: active at (-1.1, 7.66)", output);
        // The pad is gone while the screen is up.
        Assert.Contains("Player: PAUSE at (-1.11, 6.66)", output);
        Assert.Contains("Player: ON_LAND at (-1.11, 6.66)", output);
        Assert.Contains("ManivelaQTE: inactive", output);
        Assert.Contains("Player: ON_LAND at (0.2, 5.92)", output);
    }

    [Fact]
    public void TurningTheCrankPushesItsBarrierDownAndOpensTheBarrierItIsLinkedTo()
    {
        string output = HostRun.Play(ToTheCrank + Turns(3) + "show ManivelaQTE/TextWin\nrelease\nwait 1\nshow ManivelaQTE\nlook\n"
            + "wait 1\nshow Main Camera\nshow Barrier(Clone)\nshow Barrier(Clone)/NonPassable\nwait 2\nlook\n");
        Assert.Contains("ManivelaQTE/TextWin: active", output);
        Assert.Contains("ManivelaQTE: inactive", output);
        Assert.Contains("Player: CINEMATIC", output);
        Assert.Contains("Main Camera: active at (-2.99, 9.42)", output);
        Assert.Contains("Barrier(Clone): active at (-2.99, 8.42) animator Open", output);
        Assert.Contains("Barrier(Clone)/NonPassable: inactive at (-2.99, 8.42)", output);
        Assert.EndsWith("Player: ON_LAND at (-1.11, 6.66) floor 0 health 3 coins 0\n", output);
    }

    [Fact]
    public void TheCatapultMendedWithThePartsPickedUpBreaksTheWall()
    {
        // Over the rope and the handle, north-east over the ball, south to the catapult: its screen settles on the camera at (-0.83, 9.93).
        string output = HostRun.Play(North + "wait 0.6\nrelease\nwait 1.5\npress -8.49 7.31\ndrag -7.854 7.946\nwait 0.25\nrelease\nwait 1.5\npress -7.37 8.01\ndrag -7.37 7.11\nwait 0.15\nrelease\nwait 1.5\n"
            + "show HUD/Rope\nshow HUD/Handle\nshow HUD/CannonBall\ntap -0.995 8.915\nwait 1.2\n"
            + "press -5.83 11.93\ndrag 1.17 11.43\nrelease\npress -5.83 9.93\ndrag 3.17 9.93\nrelease\npress -5.83 7.93\ndrag 1.17 8.43\nrelease\ntap 4.67 13.93\n"
            + "show CannonQTE\nshow HUD/CannonBall\nshow UsableCannon(Clone)/Pivote/Handle\nwait 1.5\nlook\nwait 1.5\nshow Main Camera\nshow UsableCannon(Clone)\n"
            + "show BreakableWall(Clone)\nshow BreakableWall(Clone)/NonPassable\nwait 4\nlook\n");
        Assert.Matches(@"HUD/Rope: active .*\n.*\nHUD/Handle: active .*\n.*\nHUD/CannonBall: active", output);
        // Fitted, the parts leave the HUD for the catapult, whose screen cannot be closed while it cheers.
        Assert.Contains("No se puede cerrar ahora el QTE", output);
        Assert.Contains("CannonQTE: active at (-0.83, 9.93) animator Cheering", output);
        Assert.Contains("HUD/CannonBall: inactive", output);
        Assert.Contains("UsableCannon(Clone)/Pivote/Handle: active", output);
        // Then it fires at the wall, the camera there to see it fall.
        Assert.Contains("Player: CINEMATIC", output);
        Assert.Contains("Main Camera: active at (3.98, 7.84)", output);
        Assert.Contains("UsableCannon(Clone): active at (-1, 8.42) animator CatapultFireNE", output);
        Assert.Contains("BreakableWall(Clone): active at (3.98, 7.84) animator Destroy", output);
        Assert.Contains("BreakableWall(Clone)/NonPassable: inactive", output);
        Assert.EndsWith("Player: ON_LAND at (-0.83, 8.92) floor 0 health 3 coins 0\n  near: Tile 68\n", output);
    }

    [Fact]
    public void AStoneThatHitsThePlantPutsItToSleepAndAMissGivesANewStone()
    {
        string progress = MenuTests.Prefs(() =>
        {
            DataManager.SetGemStatus("GemTurtle", true);
            DataManager.SetLevelBlockedStatus("Level2", false);
            DataManager.SetLevelPlayableStatus("Level2", true);
        });
        // North to the stones; the slinger stands at (-14.96, 11.5): pulled half as far as he can, then all the way.
        string output = HostRun.Play("wait 6\nclick LevelContainer2\nwait 6\npress -16.45 7.49\ndrag -16.45 8.39\nwait 0.15\nrelease\nwait 1.5\ntap -9.95 10.63\nwait 1.2\n"
            + "press -14.96 11.5\ndrag -16 10.46\nwait 0.2\nshow ForcePercent\nrelease\nwait 0.3\nshow Stone\nwait 0.7\nshow Stone\nshow ForcePercent\n"
            + "press -14.96 11.5\ndrag -17.08 9.38\nwait 0.2\nrelease\nwait 1.5\nshow StonesQTE\nshow Target\nshow CarnivorousPlant(Clone)\nwait 3\nshow StonesQTE\nshow CarnivorousPlant(Clone)\nlook\n",
            "--prefs", progress);
        Assert.Contains("ForcePercent: active at (-14.56, 11.8) text \"50 %\"", output);
        Assert.Contains("Stone: active at (-13.46, 12.37) sprite Stone color", output);
        // It falls short on the wall between; a new stone waits in the slinger's hand.
        Assert.Contains("Stone: active at (-14.56, 11.8) sprite Stone (hidden)", output);
        Assert.Contains("text \"0 %\"", output);
        Assert.Contains("StonesQTE: active at (-9.96, 10.6) animator QTEWin", output);
        Assert.Contains("Target: active at (-4.96, 11.5) animator ComingSleeping", output);
        Assert.Contains("CarnivorousPlant(Clone): active at (-2, 11) animator \n", output);
        Assert.Contains("StonesQTE: inactive", output);
        Assert.Contains("CarnivorousPlant(Clone): active at (-2, 11) animator Sleeping", output);
        Assert.EndsWith("Player: ON_LAND at (-9.96, 9.6) floor 0 health 3 coins 0\n", output);
    }

    [Fact]
    public void TheCrankPushesOnlyClockwiseAndItsBarrierIsUpAgainWhenReopened()
    {
        string output = HostRun.Play(ToTheCrank + Turns(2, false) + "show ManivelaQTE/Barrier\n" + Turns(1) + "show ManivelaQTE/Barrier\nrelease\n"
            + "tap 4.4 11.66\ntap -0.995 7.77\nwait 1.2\nshow ManivelaQTE/Barrier\n" + Turns(1, true, 2.4) + "show ManivelaQTE/Barrier\n");
        Assert.Contains("ManivelaQTE/Barrier: active at (1.9, 7.66)", output);
        Assert.Contains("ManivelaQTE/Barrier: active at (1.9, 6.59)", output);
        Assert.Contains("ManivelaQTE/Barrier: active at (1.89, 7.66) sprite Barrier color 1,1,1,1\n", output);
        // A finger beyond the wheel's rim turns it too.
        Assert.EndsWith("ManivelaQTE/Barrier: active at (1.89, 6.63) sprite Barrier color 1,1,1,1\n", output);
    }

    [Fact]
    public void TheCatapultTakesOnlyThePartsOwnedAndEachOnItsOwnPlace()
    {
        // From the rope north-east to the catapult, whose screen settles on the camera at (-0.83, 9.36).
        string output = HostRun.Play(North + "wait 0.25\nrelease\nwait 1.5\npress -8.48 6.17\ndrag -7.844 6.806\nwait 0.25\nrelease\nwait 1.5\ntap -0.995 8.915\nwait 1.2\n"
            + "show CannonQTE/Handle/Pivote\npress -5.83 9.36\ndrag 3.17 9.36\nrelease\nshow CannonQTE/Handle\n"
            + "press -5.83 11.36\ndrag 1.17 7.86\nrelease\nshow CannonQTE/Rope\nwait 1\nshow CannonQTE/Rope\n"
            + "press -5.83 11.36\ndrag 1.17 10.86\nrelease\nshow UsableCannon(Clone)/Pivote/Rope\ntap 4.67 13.36\nlook\nshow BreakableWall(Clone)/NonPassable\n"
            + "tap -0.995 8.915\nwait 1.2\nshow CannonQTE/Rope\n");
        // The handle, not picked up, is not there to take.
        Assert.Contains("CannonQTE/Handle/Pivote: inactive", output);
        Assert.Contains("CannonQTE/Handle: active at (-5.83, 9.36)", output);
        // The rope flies back from the ball's place and fits its own.
        Assert.Contains("CannonQTE/Rope: active at (1.17, 7.86)", output);
        Assert.Contains("CannonQTE/Rope: active at (-5.83, 11.36)", output);
        Assert.Contains("UsableCannon(Clone)/Pivote/Rope: active", output);
        Assert.Contains("Player: ON_LAND", output);
        Assert.Contains("BreakableWall(Clone)/NonPassable: active", output);
        Assert.EndsWith("CannonQTE/Rope: active at (1.17, 10.87) animator Highlight\n", output);
    }
}
