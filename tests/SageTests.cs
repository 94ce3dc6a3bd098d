using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The sage's round in a level (Q1) and the turn it moves on (Q2), played through the host from the
/// menu's first island: the sage stands north-west of the spawn point, past the plateau, with the door
/// that takes his round key beside him.
/// </summary>
public class SageTests
{
    // Over the plateau and down beside the sage and his door; his tap brings his board to the camera
    // and deals it (A and B prefilled), and a pause comes and goes.
    const string Sage = "wait 6\nclick LevelContainer1\nwait 6\npress -6.5 4.05\ndrag -7.4 4.05\nwait 0.8\nrelease\nwait 1.5\n"
        + "press -10.84 4.47\ndrag -11.48 5.11\nwait 0.3\nrelease\nwait 1\nlook\ntap -5.97 7.2\nlook\nwait 3\nkey Escape\nshow PauseMenu\nkey Escape\nshow PauseMenu\n";
    static readonly string[] Seed = { "--seed", "1" };

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static bool Near(float a, float b) { return Math.Abs(a - b) < 0.02f; }

    /// <summary>
    /// The board dealt after the script: the tile worth A + B goes to hole C.
    /// </summary>
    static string Solve(string script)
    {
        string output = HostRun.Play(script + "show Operation\nshow Tile(Clone)/Value\n", Seed);
        output = output.Substring(output.LastIndexOf("> show Operation"));
        Match op = Regex.Match(output, @"Operation: active at \((\S+), (\S+)\)");
        float x = F(op.Groups[1].Value), y = F(op.Groups[2].Value);
        var tiles = Regex.Matches(output, @"Value: active at \((\S+), (\S+)\) text ""(\d+)""")
            .Select(m => (x: F(m.Groups[1].Value), y: F(m.Groups[2].Value), v: int.Parse(m.Groups[3].Value))).ToList();
        int answer = tiles.Where(t => Near(t.y, y) && (Near(t.x, x - 4) || Near(t.x, x))).Sum(t => t.v);
        var tile = tiles.First(t => t.v == answer && t.y < y - 1 && t.y > y - 7);
        return FormattableString.Invariant($"press {tile.x} {tile.y}\ndrag {x + 4} {y}\nrelease\nwait 3\n");
    }

    [Fact]
    public void TheSagesRoundWonGivesTheRoundKeyThatOpensHisDoor()
    {
        string script = Sage;
        for (int i = 0; i < 3; i++) script += Solve(script);
        string output = HostRun.Play(script + "show Scoreboard/Score\nlook\nshow HUD/KeySlot1\nshow ObjectiveArrow/Arrow\nshow Sabio(Clone)\n"
            + "tap -6.965 6.625\nwait 1.1\nshow Door(Clone)\nshow Door(Clone)/NonPassable\nshow HUD/KeySlot1\nprefs\n", Seed);

        Assert.Contains("  near: Sabio(Clone), Door(Clone)", output);
        Assert.Contains("Mates: addition, edad 6, nivel 0, paso 2", output);
        Assert.Contains("Player: PAUSE", output);
        Assert.Contains("PauseMenu: active", output);
        Assert.Contains("PauseMenu: inactive", output);
        // Three right additions win: the key flies to the HUD, and the arrow points to the door.
        string won = output.Substring(output.IndexOf("Scoreboard/Score: "));
        Assert.Contains("text \"3/3\"", won);
        Assert.Contains("Player: ON_LAND at (-6.51, 6.91)", won);
        Assert.Matches(@"HUD/KeySlot1: active at \(.*\) sprite Key color", won);
        Assert.Contains("ObjectiveArrow/Arrow: active", won);
        Assert.Contains("Sabio(Clone): active at (-5.97, 6.7) animator OldManGiveKey", won);
        // The round key opens the door beside him, and is spent.
        Assert.Contains("Door(Clone): active at (-6.97, 6.13) animator Open", won);
        Assert.Contains("Door(Clone)/NonPassable: inactive", won);
        Assert.Matches(@"HUD/KeySlot1: active at \(.*\) sprite Key \(hidden\)", won);
        // The next sage has the next operation and prefill pattern; a round with no mistake levels up.
        Assert.Contains("operacionQueToca = 1\n", won);
        Assert.Contains("cicloDePrefillEnMathQueToca = 1\n", won);
        Assert.Contains("AdditionLevel = 1\n", won);
    }
}
