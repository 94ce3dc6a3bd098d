using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The maths zone's round from the menu (M6, Q1), the level it moves (Q2), and the rules of
/// MathOperation and MathLevelSystemManager.
/// </summary>
public class MathTests
{
    // Boot, enter the addition zone and let the tiles land: the same seed deals the same board.
    const string Round = "wait 6\nclick MathZoneAddition\nwait 6\nshow Tile(Clone)/Value\n";
    /// <summary>
    /// The same seed deals the same board in Board() and in the run that plays it, so the positions
    /// read there still hold.
    /// </summary>
    static readonly string[] Seed = { "--seed", "1" };
    /// <summary>
    /// The three slots of a + b = c, from left to right.
    /// </summary>
    static readonly Vector2[] Holes = { new Vector2(-4, 2), new Vector2(0, 2), new Vector2(4, 2) };

    /// <summary>
    /// The board dealt: the value that fits the free hole, the tiles on their places, the hole's point.
    /// </summary>
    static (int answer, Dictionary<Vector2, int> places, Vector2 hole) Board()
    {
        Dictionary<Vector2, int> tiles = new Dictionary<Vector2, int>();
        foreach (Match m in Regex.Matches(HostRun.Play(Round, Seed), @"Value: active at \((\S+), (\S+)\) text ""(\d+)"""))
            tiles[new Vector2(float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture))] = int.Parse(m.Groups[3].Value);
        int free = System.Array.FindIndex(Holes, h => !tiles.ContainsKey(h));
        // The free slot reads as 0 and is never part of the sum for its own case.
        int[] v = Holes.Select(h => tiles.TryGetValue(h, out int x) ? x : 0).ToArray();
        // Exactly one slot is free. If it is slot 2 the answer is a + b, if slot 1 it is c - a,
        // and if slot 0 it is c - b. With 3, a free slot and 7, the answer is 4.
        int answer = free == 2 ? v[0] + v[1] : free == 1 ? v[2] - v[0] : v[2] - v[1];
        // The tiles off the slots are the ones that can be dragged in.
        Dictionary<Vector2, int> places = tiles.Where(t => !Holes.Contains(t.Key)).ToDictionary(t => t.Key, t => t.Value);
        return (answer, places, Holes[free]);
    }

    static string Drop(Vector2 from, Vector2 to)
    {
        return $"press {from.x} {from.y}\ndrag {to.x} {to.y}\nrelease\nwait 1\n";
    }

    static int Seconds(string output, int nth)
    {
        // nth counts the Timer/Seconds lines in the order they were shown, from 0.
        return int.Parse(Regex.Matches(output, @"Timer/Seconds: .* text ""(\d+)""")[nth].Groups[1].Value);
    }

    [Fact]
    public void ARightOperationInAMathsZoneWinsSpyglassesBackInTheMenu()
    {
        var board = Board();
        Vector2 right = board.places.First(p => p.Value == board.answer).Key;
        // The score is the spyglasses won: the menu counter and the saved Spyglass value must both
        // equal it.
        string output = HostRun.Play(Round + Drop(right, board.hole) + "show Scoreboard/Score\nkey Escape\nclick ExitPuzzle\nwait 1\nshow MathManager\n"
            + "tap 7 4\nwait 4\nshow SpyglassCounter\nprefs\n", Seed);

        Assert.Contains("Scene loaded: MathPuzzle", output);
        Assert.Contains("Mates: addition, edad 6, nivel 0, paso 2", output);
        string score = Regex.Match(output, @"Scoreboard/Score: .* text ""(\d+)""").Groups[1].Value;
        Assert.NotEqual("0", score);
        Assert.Contains("animator MathWinScreen", output);
        Assert.Contains("SpyglassCounter: active at (0, 0) text \"" + score + "\"", output);
        Assert.Contains("Spyglass = " + score + "\n", output);
    }

    [Fact]
    public void AWrongOperationCostsThreeSecondsAndPauseStopsTheClock()
    {
        var board = Board();
        Vector2 wrong = board.places.First(p => p.Value != board.answer).Key;
        string output = HostRun.Play(Round + "show Timer/Seconds\n" + Drop(wrong, board.hole) + "show Timer/Seconds\nshow Tile(Clone)/Value\nshow Scoreboard/Score\n"
            + "key Escape\nshow PauseMenu\nshow Timer/Seconds\nwait 3\nshow Timer/Seconds\nkey Escape\nshow PauseMenu\nwait 2\nshow Timer/Seconds\n", Seed);

        // A second passed, and three were lost; the tile went back to its place.
        Assert.InRange(Seconds(output, 0) - Seconds(output, 1), 4, 5);
        // Only the text after the last show of the tiles counts, which comes after the wrong tile
        // was dropped.
        Assert.Contains($"Value: active at ({wrong.x}, {wrong.y}) text \"{board.places[wrong]}\"", output.Substring(output.LastIndexOf("> show Tile")));
        Assert.Contains("Scoreboard/Score: active at (2, 4) text \"0\"", output);
        Assert.Contains("PauseMenu: active", output);
        // The third and fourth readings straddle 3 paused seconds and must match.
        Assert.Equal(Seconds(output, 2), Seconds(output, 3));
        Assert.Contains("PauseMenu: inactive", output);
        Assert.True(Seconds(output, 4) < Seconds(output, 3));
    }

    [Fact]
    public void ARoundWithoutRightAnswersMovesTheLevelDown()
    {
        string prefs = MenuTests.Prefs(() => DataManager.AdditionLevel = 2);
        // wait 80 lets the round's clock run out with no answer. The zone is then entered again to
        // read the level the round set.
        string output = HostRun.Play("wait 6\nclick MathZoneAddition\nwait 80\ntap 7 4\nwait 4\nclick MathZoneAddition\nwait 4\n", "--prefs", prefs);

        Assert.Contains("Mates: addition, edad 6, nivel 2, paso 4", output);
        Assert.Contains("Mates: addition, edad 6, nivel 1, paso 3", output);
    }

    // ---- rules, in-process (no game booted) ----

    static MathOperation Operation(MathOperation.OperationType type)
    {
        MathOperation operation = new GameObject("Operation").AddComponent<MathOperation>();
        operation.Operation = type;
        return operation;
    }

    [Fact]
    public void TheOperationSolvesAndChecksOnlyWholeResults()
    {
        Assert.True(Operation(MathOperation.OperationType.addition).SolveOperation(3, 4, out int c) && c == 7);
        Assert.True(Operation(MathOperation.OperationType.substraction).SolveOperation(3, 4, out c) && c == -1);
        Assert.True(Operation(MathOperation.OperationType.product).SolveOperation(3, 4, out c) && c == 12);

        MathOperation division = Operation(MathOperation.OperationType.divission);
        Assert.True(division.SolveOperation(12, 4, out c) && c == 3);
        // A zero divisor or a quotient that is not whole has no answer, and 0 / 0 does not check.
        Assert.False(division.SolveOperation(12, 0, out c));
        Assert.False(division.SolveOperation(12, 5, out c));
        Assert.True(division.CheckOperation(12, 4, 3));
        Assert.False(division.CheckOperation(12, 5, 2));
        Assert.False(division.CheckOperation(0, 0, 0));

        MathOperation addition = Operation(MathOperation.OperationType.addition);
        Assert.False(addition.CheckOperation(3, 4, 8));
        // With greater, the sum must exceed the third value: 7 > 6 checks, 7 > 7 does not.
        addition.Comparison = MathOperation.ComparisonType.greater;
        Assert.True(addition.CheckOperation(3, 4, 6));
        Assert.False(addition.CheckOperation(3, 4, 7));
    }

    static MathLevelSystemManager LevelSystem()
    {
        // Fresh prefs for each test, as in DataManagerTests.
        PlayerPrefs.LoadFile(Path.Combine(Path.GetTempPath(), "no-such-prefs-file"));
        return new GameObject("MathLevelSystemManager").AddComponent<MathLevelSystemManager>();
    }

    static MathSettingsSO Zone(MathOperation.OperationType type)
    {
        MathSettingsSO zone = ScriptableObject.CreateInstance<MathSettingsSO>();
        zone.operation = type;
        return zone;
    }

    [Fact]
    public void AnUnsetAgeGivesEveryOperationARoundWithAnswers()
    {
        MathLevelSystemManager levels = LevelSystem();
        foreach (MathOperation.OperationType type in System.Enum.GetValues(typeof(MathOperation.OperationType)))
        {
            MathManager.DataNeededForAGame data = levels.GetMenuMathGameData(Zone(type));
            // Menu rounds set no target; the sages' rounds do, as the last assert shows.
            Assert.True(data.target <= 0 && data.seconds > 0 && data.pointsPerSuccess > 0);
            MathOperation operation = Operation(type);
            // Product and division deal from tables. The other two need at least one pair in the
            // slot ranges with a positive result.
            bool answer = type == MathOperation.OperationType.product || type == MathOperation.OperationType.divission
                ? data.tables.Count > 0
                : Enumerable.Range(data.firstSlotMin, data.firstSlotMax - data.firstSlotMin + 1).Any(a =>
                    Enumerable.Range(data.secondSlotMin, data.secondSlotMax - data.secondSlotMin + 1).Any(b => operation.SolveOperation(a, b, out int c) && c > 0));
            Assert.True(answer, type.ToString());
        }
        Assert.True(levels.GetWiseMenMathGameData().target > 0);
    }

    [Fact]
    public void LevelsStayWithinTheTableAndTheLastLevelMovesTheAge()
    {
        MathLevelSystemManager levels = LevelSystem();
        MathOperation.OperationType addition = MathOperation.OperationType.addition;

        // Losing at level 0 keeps the level at 0 and takes the extra level to -1.
        levels.loseAlevelIn(addition);
        Assert.Equal(0, DataManager.AdditionLevel);
        Assert.Equal(-1, DataManager.AdditionExtraLevel);

        // Four wins from there give level 3 and extra 1. The fifth moves the age up to 7 and
        // clears the extra level.
        for (int i = 0; i < 4; i++) levels.levelUpAlevelIn(addition);
        Assert.Equal(3, DataManager.AdditionLevel);
        Assert.Equal(1, DataManager.AdditionExtraLevel);
        levels.levelUpAlevelIn(addition);
        Assert.Equal(7, DataManager.AdditionAge);
        Assert.Equal(0, DataManager.AdditionExtraLevel);

        // The oldest age's last level is the table's end.
        DataManager.AdditionAge = 12;
        for (int i = 0; i < 3; i++) levels.levelUpAlevelIn(addition);
        Assert.Equal(12, DataManager.AdditionAge);
        Assert.Equal(0, DataManager.AdditionExtraLevel);
        Assert.Equal(50, levels.GetMenuMathGameData(null).firstSlotMin);

        // And the youngest age's first level its start.
        DataManager.AdditionAge = 4;
        DataManager.AdditionLevel = 0;
        for (int i = 0; i < 3; i++) levels.loseAlevelIn(addition);
        Assert.Equal(4, DataManager.AdditionAge);
        Assert.Equal(0, DataManager.AdditionExtraLevel);
    }

    [Fact]
    public void SagesTakeTurnsWithTheOperationsAndPrefills()
    {
        MathLevelSystemManager levels = LevelSystem();
        List<string> rounds = new List<string>();
        for (int i = 0; i < 4; i++)
        {
            MathManager.DataNeededForAGame data = levels.GetWiseMenMathGameData();
            rounds.Add(data.operation + (data.randomPrefills ? " random" : "") + (data.prefill_1 ? " A" : "") + (data.prefill_2 ? " B" : "") + (data.prefill_3 ? " C" : ""));
            levels.sabioFinishedSuccesfully();
        }
        // The operations cycle in order, and each round fills two of the three slots. The fourth
        // round is back at addition with random prefills.
        Assert.Equal(new[] { "addition A B", "substraction A C", "product B C", "addition random A" }, rounds);
    }
}
