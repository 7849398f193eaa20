/*
 * Checks saving and the start menu: taking a cloud save at start, merging a cloud save with the
 * device's, holding saves back while a load is pending, keeping the sound volumes, purchase and
 * best-distance info on cards, the one-time kilometre bonus, the daily reward and the first-time
 * controls. Tests that need to see what a later start reads give Play.start a data folder of their
 * own and inspect the cloud file written there.
 */
using System;
using System.IO;
using CloudOnce;
using UnityEngine;
using Xunit;

public class SaveMenuTests
{
    internal static string save(int coins, float overall)
    {
        // Builds a save string with the given coins and overall distance in the places where the
        // game reads them, joined by + and *.
        return "2026/01/01-00:00:00+c0,True,0.0,0.0,0.0,0.0,*+2,True,*+" + coins + "+False+0*+" + overall;
    }

    internal static void putInCloud(string dir, string saveString)
    {
        // Writes the cloud file into the data folder, with SAVEFILE holding the save and review
        // set to False.
        File.WriteAllText(Path.Combine(dir, "cloudonce-cloud.json"), "{\"SAVEFILE\":\"" + saveString + "\",\"review\":\"False\"}");
    }

    [Fact]
    public void StartTakesACloudSaveMadeElsewhere()
    {
        string dir = Play.newDataDir();
        putInCloud(dir, save(777, 42));
        // A fresh device with only this cloud file shows the cloud's coins and overall, and no
        // welcome.
        string shown = Play.start(dir).run("frames 10", "show");
        Assert.Contains("coins=777 overall=42", shown);
        Assert.Contains("welcome=hidden", shown);
    }

    [Fact]
    public void MergeKeepsTheSaveFurtherAlongOrFallsBackToTheCloud()
    {
        Play.start().run("frames 10");
        GameManager manager = GameManager.instance;
        var cases = new (string cloud, string local, int coins, float overall, bool cloudTakesLocal)[]
        {
            (save(900, 10), save(5, 20), 5, 20, true),      // the device's overall is higher
            (save(400, 20), save(500, 20), 500, 20, true),  // same overall, the device has the coins
            (save(600, 20), save(500, 20), 600, 20, false), // else the cloud's
            (save(300, 30), "unreadable", 300, 30, false),  // the device's cannot be read
        };
        foreach (var c in cases)
        {
            // Set to a marker so the check below can tell whether the merge wrote the device's
            // save up to the cloud.
            CloudVariables.SAVEFILE = "before";
            manager.stringToGameData(c.cloud, c.local);
            Assert.Equal(c.coins, StaticVariables.coins);
            Assert.Equal(c.overall, StaticVariables.overall);
            Assert.Equal(c.cloudTakesLocal ? c.local : "before", CloudVariables.SAVEFILE);
            // Whichever save wins is also what PlayerPrefs keeps.
            Assert.Equal(c.cloudTakesLocal ? c.local : c.cloud, PlayerPrefs.GetString(GameManager.SAVE_NAME));
        }
    }

    [Fact]
    public void NothingIsSavedWhileALoadIsPendingAndPauseKeepsTheVolumes()
    {
        string dir = Play.newDataDir();
        Host host = Play.start(dir);
        host.run("frames 1");
        // One frame in, the load is still pending, so a save click must write no cloud file.
        Assert.True(GameManager.instance.cyclingData);
        StaticVariables.coins = 99;
        host.run("click save");
        Assert.False(File.Exists(Path.Combine(dir, "cloudonce-cloud.json")));

        host.run("frames 5", "click settings", "click bgm -20", "click effects -10", "click save");
        // Set again after the save click, so the +99+ found in the cloud file can only have been
        // written by the pause.
        StaticVariables.coins = 99;
        Assert.Contains("settings=shown volumes=-20/-10", host.run("pause", "show"));
        UnityEngine.Audio.AudioMixer mixer = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>().mixer;
        // The pause leaves the mixer at the chosen -20.
        Assert.True(mixer.GetFloat("BGMVolume", out float bgm) && bgm == -20);
        Assert.Contains("+99+", System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(dir, "cloudonce-cloud.json"))).RootElement.GetProperty("SAVEFILE").GetString());

        // A new start on the same folder reads back the coins and both volumes.
        string restarted = Play.start(dir).run("frames 10", "show");
        Assert.Contains("coins=99 overall=0 ", restarted);
        Assert.Contains("volumes=-20/-10", restarted);
    }

    [Fact]
    public void CardsShowPurchasedStateAndBestDistances()
    {
        Host host = Play.start();
        Assert.Contains("cards=1,0/1,0,0,0,0", host.run("frames 10", "show"));
        GameManager manager = GameManager.instance;
        manager.saveLevelInfo("2,True,300,700,");
        manager.sceneToLoad = 2;
        // With sceneToLoad 2 and the record 2,True,300,700, car 0 is bought and car 1 is not, and
        // each car's best is its own slot: 300 and 700.
        Assert.True(manager.requestPurchasedInfo(host.carCards[0]));
        Assert.False(manager.requestPurchasedInfo(host.carCards[1]));
        Assert.Equal(300, manager.requestBest(host.carCards[0]));
        Assert.Equal(700, manager.requestBest(host.carCards[1]));
        LevelCard level2 = ScriptableObject.CreateInstance<LevelCard>();
        level2.sceneLoader = 2;
        // A level card for scene 2 gets 700, while one for scene 3 counts as not purchased.
        Assert.Equal(700, manager.requestBest(level2));
        level2.sceneLoader = 3;
        Assert.False(manager.requestPurchasedInfo(level2));
    }

    [Fact]
    public void TheKilometreBonusIsPaidOnceWithAReviewPrompt()
    {
        string dir = Play.newDataDir();
        Host host = Play.start(dir);
        host.run("frames 10");
        StaticVariables.overall = 1000;
        int coins = StaticVariables.coins;
        // Reaching an overall of 1000 pays 50000 on the next frame, with a Thank you popup.
        Assert.Contains("popup=\"Thank you!\"", host.run("frames 1", "show"));
        Assert.Equal(coins + 50000, StaticVariables.coins);
        host.run("click no", "frames 3");
        // Declining leads to the daily rewards popup, and today is saved as the reward date.
        Assert.Contains("popup=\"New Daily Rewards!\"", host.run("show"));
        Assert.Equal(DateTime.Today.ToShortDateString(), PlayerPrefs.GetString(ReadCoins.DOR_SAVE));
        host.run("click yes", "frames 10");
        Assert.Equal(coins + 50000, StaticVariables.coins);

        // A new start on the same folder pays nothing more.
        Play.start(dir).run("frames 10");
        Assert.Equal(coins + 50000, StaticVariables.coins);
    }

    [Fact]
    public void TheDailyRewardIsPaidOnceADay()
    {
        Host host = Play.start();
        host.run("frames 10");
        CloudVariables.review = true;
        StaticVariables.overall = 5400;
        PlayerPrefs.SetString(ReadCoins.DOR_SAVE, DateTime.Today.ToShortDateString());
        PlayerPrefs.SetInt(ReadCoins.MTB_SAVE, 4500);
        // The next reward is at the mark plus 1000: 4500 + 1000 − 5400 leaves 100m.
        Assert.Contains("Until daily reward: 100m", host.run("frames 1", "show"));

        // The distance grows in a level; the menu then pays.
        host.run("click play", "frames 2");
        StaticVariables.overall = 5600;
        int coins = StaticVariables.coins;
        // 5600 passes 5500, so returning to the menu pays 30000 and moves the reward date to
        // tomorrow.
        Assert.Contains("popup=\"Daily Reward!\"", host.run("click menu", "frames 2", "show"));
        Assert.Equal(coins + 30000, StaticVariables.coins);
        Assert.Equal(DateTime.Today.AddDays(1).ToShortDateString(), PlayerPrefs.GetString(ReadCoins.DOR_SAVE));

        host.run("click yes", "click play", "frames 2");
        StaticVariables.overall = 7000;
        // With the date already moved, 7000 pays nothing, and the menu says the reward is earned.
        Assert.Contains("Daily reward earned!", host.run("click menu", "frames 2", "show"));
        Assert.Equal(coins + 30000, StaticVariables.coins);

        // A kilometre passed while the menu is up pays too, once its popup is closed.
        PlayerPrefs.SetString(ReadCoins.DOR_SAVE, DateTime.Today.ToShortDateString());
        host.run("click yes", "frames 1");
        StaticVariables.overall = 8000;
        Assert.Contains("popup=\"Daily Reward!\"", host.run("frames 2", "show"));
        // That is 30000 more, 60000 above the starting coins.
        Assert.Equal(coins + 60000, StaticVariables.coins);

        // A date gone by is set to today by a menu opened long after the start.
        PlayerPrefs.SetString(ReadCoins.DOR_SAVE, DateTime.Today.AddDays(-1).ToShortDateString());
        host.run("click yes", "frames 200", "click play", "frames 2", "click menu", "frames 2");
        Assert.Equal(DateTime.Today.ToShortDateString(), PlayerPrefs.GetString(ReadCoins.DOR_SAVE));
        Assert.Contains("Until daily reward: 1,000m", host.show());
    }

    [Fact]
    public void ControlsShowWhileFirstTimeAndTheHelperClearsItOnce()
    {
        Host host = Play.start();
        host.run("frames 10");
        // firstTime starts true, so the first play shows the controls.
        Assert.True(GameManager.instance.firstTime);
        Assert.Contains("controls=shown", host.run("click play", "frames 2", "show"));
        // The menu after that first run has no helper button; the second play hides the controls
        // and clears firstTime.
        Assert.Equal("no button helper here", host.run("click menu", "frames 2", "click helper"));
        Assert.Contains("controls=hidden", host.run("click play", "frames 2", "show"));
        Assert.False(GameManager.instance.firstTime);
        // Now the helper is there: clicking it prints nothing and sets firstTime back to true.
        Assert.Null(host.run("click menu", "frames 2", "click helper"));
        Assert.True(GameManager.instance.firstTime);
    }
}
