using System.IO;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

/// <summary>
/// DataManager's rules over PlayerPrefs: the check hash, the age reset and the analytics it sends.
/// </summary>
public class DataManagerTests
{
    public DataManagerTests()
    {
        // Each test starts from a prefs file that does not exist, not from what an earlier test
        // saved.
        PlayerPrefs.LoadFile(Path.Combine(Path.GetTempPath(), "no-such-prefs-file"));
    }

    [Fact]
    public void AnEditedValueFallsBackToItsDefault()
    {
        DataManager.Spyglass = 7;
        Assert.Equal(7, DataManager.Spyglass);

        // Writing the raw key without its check makes the next read fall back to the default, 0.
        PlayerPrefs.SetInt("Spyglass", 99);
        Assert.Equal(0, DataManager.Spyglass);
        // The default is saved with a good check, so it stays.
        Assert.Equal(0, DataManager.Spyglass);

        DataManager.LastLevelPlayed = "LevelContainer2";
        PlayerPrefs.SetString("LastLevelPlayedCK", "forged");
        Assert.Equal("LevelContainer1", DataManager.LastLevelPlayed);
    }

    [Fact]
    public void SettingTheAgeResetsEveryOperationAndIsSentOnce()
    {
        DataManager.AdditionLevel = 4;
        DataManager.DivisonExtraLevel = 2;
        DataManager.operacionQueToca = 3;
        Analytics.Events.Clear();

        // Two settings give one event: only the first age, 7, is sent, though 8 is the one kept.
        DataManager.Age = 7;
        DataManager.Age = 8;

        Assert.Equal(0, DataManager.AdditionLevel);
        Assert.Equal(0, DataManager.DivisonExtraLevel);
        Assert.Equal(0, DataManager.operacionQueToca);
        Assert.Equal(8, DataManager.MultiplicationAge);
        Assert.Equal("D", DataManager.AgeLevel);
        var sent = Assert.Single(Analytics.Events);
        Assert.Equal("EdadIntroducida", sent.name);
        Assert.Equal(7, sent.data["Edad"]);
    }
}
