using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maths difficulty by age and level. Each operation keeps its Age, Level and ExtraLevel in
/// DataManager; a round's data comes from the difficulty table below. The sages take turns with
/// the operations and the prefill patterns (operacionQueToca, cicloDePrefillEnMathQueToca).
/// </summary>
public class MathLevelSystemManager : MonoBehaviour
{
    static private MathLevelSystemManager s_mathLevelSystemManager = null;

    public static MathLevelSystemManager Instance
    {
        get { return s_mathLevelSystemManager; }
    }

    [Tooltip("Correct answers that win a sage's round")]
    public int wiseMenTarget = 3;

    [Tooltip("Rounds won (or lost) at the last (first) level of an age that move the operation to the next (previous) age")]
    public int extraLevelsToChangeAge = 2;

    [Tooltip("Age used while DataManager.Age was never set")]
    public int defaultAge = 6;

    #region Tabla de dificultad
    // The table: row = age (4 or less, 5, 6, 7, 8, 9 or more), column = level (0..3). The cell
    // [age row, level] is step (row + level) of the operation's ladder below, so the last level
    // of one age is one step short of the last level of the next.
    const int youngestAge = 4;
    const int ageRows = 6;
    const int levelsPerAge = 4;

    // Addition steps: first slot min, max; second slot min, max.
    static readonly int[,] additionSteps = {
        {  1,  5,  1,  4 },
        {  1,  9,  1,  5 },
        {  1,  9,  1,  9 },
        {  5, 15,  1,  9 },
        { 10, 20,  1, 10 },
        { 10, 30,  5, 15 },
        { 20, 50,  5, 20 },
        { 20, 70, 10, 30 },
        { 50, 99, 10, 50 },
    };

    // Substraction steps, as addition: the minuend's range always reaches above the
    // subtrahend's minimum, so there are positive results.
    static readonly int[,] substractionSteps = {
        {  2,  5,  1,  3 },
        {  3,  9,  1,  4 },
        {  5, 10,  1,  5 },
        {  8, 15,  1,  9 },
        { 10, 20,  1, 10 },
        { 15, 30,  5, 15 },
        { 20, 50,  5, 20 },
        { 30, 70, 10, 30 },
        { 50, 99, 10, 50 },
    };

    // Product and divission steps: the tables (times 2..10; division divides by them).
    static readonly int[][] tablesSteps = {
        new int[] { 2 },
        new int[] { 2, 10 },
        new int[] { 2, 5, 10 },
        new int[] { 2, 3, 4, 5 },
        new int[] { 3, 4, 5, 6 },
        new int[] { 2, 3, 4, 5, 6, 7 },
        new int[] { 6, 7, 8 },
        new int[] { 6, 7, 8, 9 },
        new int[] { 2, 3, 4, 5, 6, 7, 8, 9, 10 },
    };

    // Timed rounds by age row: seconds, correct answers that raise the level, most correct
    // answers that lower it.
    static readonly int[,] timedRoundByAge = {
        { 90,  6, 1 },
        { 90,  7, 2 },
        { 75,  8, 2 },
        { 60,  8, 2 },
        { 60, 10, 3 },
        { 60, 12, 3 },
    };

    // Holes prefilled in a timed round by level (random holes on every refill).
    static readonly int[] menuPrefillsByLevel = { 2, 1, 1, 0 };

    // Prefill patterns the sages take turns with: random, A, B, C. A random pattern prefills
    // as many random holes as it marks.
    static readonly bool[,] wiseMenPrefills = {
        { false, true,  true,  false },  // A op B = ?
        { false, true,  false, true  },  // A op ? = C
        { false, false, true,  true  },  // ? op B = C
        { true,  true,  false, false },  // one random hole
    };

    // operacionQueToca goes round 0..11, a multiple of 2, 3 and 4 operations.
    const int operationTurns = 12;
    #endregion

    void Awake()
    {
        s_mathLevelSystemManager = this;
    }

    /// <summary>
    /// A sage's round: target of correct answers, operation and prefills by turn.
    /// </summary>
    public MathManager.DataNeededForAGame GetWiseMenMathGameData()
    {
        MathOperation.OperationType[] operations = WiseMenOperations(ChildAge());
        MathOperation.OperationType operation = operations[Turn(DataManager.operacionQueToca, operations.Length)];

        MathManager.DataNeededForAGame data = GetGameData(operation);

        data.target = Mathf.Max(1, wiseMenTarget);

        int pattern = Turn(DataManager.cicloDePrefillEnMathQueToca, wiseMenPrefills.GetLength(0));
        data.randomPrefills = wiseMenPrefills[pattern, 0];
        data.prefill_1 = wiseMenPrefills[pattern, 1];
        data.prefill_2 = wiseMenPrefills[pattern, 2];
        data.prefill_3 = wiseMenPrefills[pattern, 3];

        return data;
    }

    /// <summary>
    /// A timed round of the settings' operation (addition without settings).
    /// </summary>
    public MathManager.DataNeededForAGame GetMenuMathGameData(MathSettingsSO mathSettings)
    {
        MathOperation.OperationType operation = mathSettings != null ? mathSettings.operation : MathOperation.OperationType.addition;

        MathManager.DataNeededForAGame data = GetGameData(operation);

        data.target = 0;

        int prefills = menuPrefillsByLevel[GetLevel(operation)];
        data.randomPrefills = true;
        data.prefill_1 = prefills >= 1;
        data.prefill_2 = prefills >= 2;
        data.prefill_3 = false;

        return data;
    }

    /// <summary>
    /// One level up; past the age's last level, extraLevelsToChangeAge such rounds move the
    /// operation to the next age's last level. Nothing past the table's last cell.
    /// </summary>
    public void levelUpAlevelIn(MathOperation.OperationType operation)
    {
        int level = GetLevel(operation);

        if (level < levelsPerAge - 1)
        {
            SetLevel(operation, level + 1);
            SetExtraLevel(operation, 0);
            return;
        }

        int row = AgeRow(GetAge(operation));

        if (row >= ageRows - 1)
            return;

        int extra = Mathf.Max(0, GetExtraLevel(operation)) + 1;

        if (extra >= extraLevelsToChangeAge)
        {
            // One step harder: the next age at the same level.
            SetAge(operation, youngestAge + row + 1);
            SetExtraLevel(operation, 0);
        }
        else
        {
            SetExtraLevel(operation, extra);
        }
    }

    /// <summary>
    /// One level down; below the age's first level, extraLevelsToChangeAge such rounds move the
    /// operation to the previous age's first level. Nothing below the table's first cell.
    /// </summary>
    public void loseAlevelIn(MathOperation.OperationType operation)
    {
        int level = GetLevel(operation);

        if (level > 0)
        {
            SetLevel(operation, level - 1);
            SetExtraLevel(operation, 0);
            return;
        }

        int row = AgeRow(GetAge(operation));

        if (row <= 0)
            return;

        int extra = Mathf.Min(0, GetExtraLevel(operation)) - 1;

        if (extra <= -extraLevelsToChangeAge)
        {
            // One step easier: the previous age at the same level.
            SetAge(operation, youngestAge + row - 1);
            SetExtraLevel(operation, 0);
        }
        else
        {
            SetExtraLevel(operation, extra);
        }
    }

    /// <summary>
    /// The next sage gets the next operation and prefill pattern.
    /// </summary>
    public void sabioFinishedSuccesfully()
    {
        DataManager.operacionQueToca = Turn(DataManager.operacionQueToca + 1, operationTurns);
        DataManager.cicloDePrefillEnMathQueToca = Turn(DataManager.cicloDePrefillEnMathQueToca + 1, wiseMenPrefills.GetLength(0));
    }

    /// <summary>
    /// Ranges or tables, points and timed-round values of the operation's cell.
    /// </summary>
    MathManager.DataNeededForAGame GetGameData(MathOperation.OperationType operation)
    {
        int age = GetAge(operation);
        int row = AgeRow(age);
        int level = GetLevel(operation);
        int step = row + level;

        MathManager.DataNeededForAGame data = new MathManager.DataNeededForAGame();

        data.operation = operation;
        data.comparison = MathOperation.ComparisonType.equal;
        data.negativeAllowed = false;

        if (operation == MathOperation.OperationType.addition || operation == MathOperation.OperationType.substraction)
        {
            int[,] steps = operation == MathOperation.OperationType.addition ? additionSteps : substractionSteps;

            data.firstSlotMin = steps[step, 0];
            data.firstSlotMax = steps[step, 1];
            data.secondSlotMin = steps[step, 2];
            data.secondSlotMax = steps[step, 3];
            data.tables = new List<int>();
        }
        else
        {
            data.tables = new List<int>(tablesSteps[step]);
        }

        data.seconds = timedRoundByAge[row, 0];
        data.successGainLevel = timedRoundByAge[row, 1];
        data.failsLoseLevel = timedRoundByAge[row, 2];
        data.pointsPerSuccess = 1 + step / 3;

        Debug.Log("Mates: " + operation + ", edad " + age + ", nivel " + level + ", paso " + step);

        return data;
    }

    /// <summary>
    /// The youngest add and subtract; times tables from 6, division from 8.
    /// </summary>
    MathOperation.OperationType[] WiseMenOperations(int age)
    {
        if (age <= 5)
            return new MathOperation.OperationType[] { MathOperation.OperationType.addition, MathOperation.OperationType.substraction };
        if (age <= 7)
            return new MathOperation.OperationType[] { MathOperation.OperationType.addition, MathOperation.OperationType.substraction, MathOperation.OperationType.product };

        return new MathOperation.OperationType[] { MathOperation.OperationType.addition, MathOperation.OperationType.substraction, MathOperation.OperationType.product, MathOperation.OperationType.divission };
    }

    static int Turn(int value, int count)
    {
        return ((value % count) + count) % count;
    }

    static int AgeRow(int age)
    {
        return Mathf.Min(Mathf.Max(age - youngestAge, 0), ageRows - 1);
    }

    /// <summary>
    /// DataManager.Age, or defaultAge while it was never set (0).
    /// </summary>
    int ChildAge()
    {
        int age = DataManager.Age;
        return age > 0 ? age : defaultAge;
    }

    /// <summary>
    /// The operation's age; the child's while never set (0).
    /// </summary>
    int GetAge(MathOperation.OperationType operation)
    {
        int age;

        switch (operation)
        {
            case MathOperation.OperationType.addition: age = DataManager.AdditionAge; break;
            case MathOperation.OperationType.substraction: age = DataManager.SubstractionAge; break;
            case MathOperation.OperationType.product: age = DataManager.MultiplicationAge; break;
            default: age = DataManager.DivisonAge; break;
        }

        return age > 0 ? age : ChildAge();
    }

    void SetAge(MathOperation.OperationType operation, int age)
    {
        switch (operation)
        {
            case MathOperation.OperationType.addition: DataManager.AdditionAge = age; break;
            case MathOperation.OperationType.substraction: DataManager.SubstractionAge = age; break;
            case MathOperation.OperationType.product: DataManager.MultiplicationAge = age; break;
            default: DataManager.DivisonAge = age; break;
        }
    }

    /// <summary>
    /// The operation's level, kept within the table.
    /// </summary>
    int GetLevel(MathOperation.OperationType operation)
    {
        int level;

        switch (operation)
        {
            case MathOperation.OperationType.addition: level = DataManager.AdditionLevel; break;
            case MathOperation.OperationType.substraction: level = DataManager.SubstractionLevel; break;
            case MathOperation.OperationType.product: level = DataManager.MultiplicationLevel; break;
            default: level = DataManager.DivisonLevel; break;
        }

        return Mathf.Min(Mathf.Max(level, 0), levelsPerAge - 1);
    }

    void SetLevel(MathOperation.OperationType operation, int level)
    {
        switch (operation)
        {
            case MathOperation.OperationType.addition: DataManager.AdditionLevel = level; break;
            case MathOperation.OperationType.substraction: DataManager.SubstractionLevel = level; break;
            case MathOperation.OperationType.product: DataManager.MultiplicationLevel = level; break;
            default: DataManager.DivisonLevel = level; break;
        }
    }

    int GetExtraLevel(MathOperation.OperationType operation)
    {
        switch (operation)
        {
            case MathOperation.OperationType.addition: return DataManager.AdditionExtraLevel;
            case MathOperation.OperationType.substraction: return DataManager.SubstractionExtraLevel;
            case MathOperation.OperationType.product: return DataManager.MultiplicationExtraLevel;
            default: return DataManager.DivisonExtraLevel;
        }
    }

    void SetExtraLevel(MathOperation.OperationType operation, int extraLevel)
    {
        switch (operation)
        {
            case MathOperation.OperationType.addition: DataManager.AdditionExtraLevel = extraLevel; break;
            case MathOperation.OperationType.substraction: DataManager.SubstractionExtraLevel = extraLevel; break;
            case MathOperation.OperationType.product: DataManager.MultiplicationExtraLevel = extraLevel; break;
            default: DataManager.DivisonExtraLevel = extraLevel; break;
        }
    }
}
