using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Start-up, the island map, the album, languages and saved progress (M1 to M4, M7 to M11), each
/// played through the host from its start.
/// </summary>
public class MenuTests
{
    const string Boot = "wait 6\n";

    internal static string Prefs(Action setup)
    {
        // The temp name is only wanted as a unique path. Deleting the file lets LoadFile start
        // empty and SaveFile write it anew.
        string file = Path.GetTempFileName();
        File.Delete(file);
        PlayerPrefs.LoadFile(file);
        setup();
        PlayerPrefs.SaveFile(file);
        return file;
    }

    static string GemWon(int spyglasses)
    {
        // A won GemTurtle unlocks the second island, priced at 3 spyglasses.
        return Prefs(() => { DataManager.SetGemStatus("GemTurtle", true); DataManager.Spyglass = spyglasses; });
    }

    [Fact]
    public void BootShowsTheCompanyThenTheMenuAndOpensTheCurtains()
    {
        string output = HostRun.Play(Boot + "look\nshow LoadingCanvas\nshow BoatRoute\nshow Logo/Voice\nwait 4\nshow Logo\n");
        Assert.Contains("Scene loaded: company", output);
        // The logo's music and voice have played, and it is gone after its seven seconds.
        Assert.Contains("Logo/Voice: active at (0, 0) playing", output);
        Assert.Contains("No object Logo", output);
        Assert.Contains("BoatRoute: active at (0, 0) line of 3 points", output);
        Assert.Contains("Scene: Menu", output);
        Assert.Contains("LoadingCanvas: inactive", output);
    }

    [Fact]
    public void AWonGemUnlocksTheNextIslandOnTheMap()
    {
        string output = HostRun.Play(Boot + "show LevelContainer1/Fog\nshow LevelContainer1/Challenge\nshow LevelContainer2/Fog\nshow LevelContainer2/Price/PriceNumber\nshow LevelContainer3/Fog\n", "--prefs", GemWon(0));
        Assert.Contains("LevelContainer1/Fog: inactive", output);
        Assert.Contains("LevelContainer1/Challenge: active", output);
        Assert.Contains("LevelContainer2/Fog: inactive", output);
        Assert.Contains("text \"3\"", output);
        Assert.Contains("LevelContainer3/Fog: active", output);
    }

    [Fact]
    public void BuyingAnIslandSpendsSpyglassesAndMakesItPlayable()
    {
        string prefs = GemWon(5);
        string output = HostRun.Play(Boot + "click LevelContainer2\nwait 2\nshow SpyglassCounter\nshow LevelContainer2/Challenge\n", "--prefs", prefs);
        // 5 spyglasses less the price of 3 leaves 2.
        Assert.Contains("SpyglassCounter: active at (0, 0) text \"2\"", output);
        Assert.Contains("LevelContainer2/Challenge: active", output);

        // The spend survives a restart.
        output = HostRun.Play(Boot + "show SpyglassCounter\n", "--prefs", prefs);
        Assert.Contains("text \"2\"", output);
    }

    [Fact]
    public void TooFewSpyglassesCannotBuyAndPointToTheMathsZone()
    {
        string output = HostRun.Play(Boot + "click LevelContainer2\nshow LevelContainer2/Price\nshow MathZoneTab\nshow SpyglassCounter\n", "--prefs", GemWon(1));
        Assert.Contains("Necesitas más pasta chaval", output);
        Assert.Contains("animator CantBuy", output);
        Assert.Contains("animator Highlight", output);
        Assert.Contains("text \"1\"", output);
    }

    [Fact]
    public void APlayableIslandZoomsAndLoadsTheLevel()
    {
        // Entering an island saves it as the last level played.
        string output = HostRun.Play(Boot + "click LevelContainer1\nwait 4\nprefs\n");
        Assert.Contains("Scene loaded: LevelScene", output);
        Assert.Contains("LastLevelPlayed = LevelContainer1", output);
    }

    [Fact]
    public void WonGemsShowInTheirStone()
    {
        string output = HostRun.Play(Boot + "show GemStone1/Gem1\nshow GemStone1/Gem2\n", "--prefs", GemWon(0));
        // A won gem's image is opaque; a gem not won is fully transparent, with alpha 0.
        Assert.Contains("GemStone1/Gem1: active at (-3, -4) image color 1,1,1,1", output);
        Assert.Contains("GemStone1/Gem2: active at (-2, -4) image color 1,1,1,0", output);
    }

    [Fact]
    public void TheAlbumTurnsPagesAndZoomsOnAFoundCollectible()
    {
        string prefs = Prefs(() => DataManager.SetCollectibleStatus("CollectibleShell", true));
        string output = HostRun.Play(Boot + "click AlbumButton\ntap 1 2\nshow CollectibleZoom\ntap -3 2\nshow CollectibleZoom/Name\n"
            + "click CloseZoom\nclick NextPage\nwait 1.5\nshow Album/Page3\nshow Album/Page1\n", "--prefs", prefs);
        Assert.Contains("CollectibleZoom: inactive", output);
        Assert.Contains("CollectibleZoom/Name: active at (0, 0) text \"Shell\"", output);
        Assert.Contains("Album/Page3: active", output);
        Assert.Contains("Album/Page1: inactive", output);
    }

    [Fact]
    public void ChangingTheLanguageRetranslatesTheTexts()
    {
        string output = HostRun.Play(Boot + "click Lang_es\nlook\n");
        Assert.Contains("Name: \"Isla Tortuga\"", output);
        // --lang picks the language at start, without the button.
        output = HostRun.Play(Boot + "look\n", "--lang", "sv");
        Assert.Contains("Name: \"Sköldpaddsön\"", output);
    }
}
