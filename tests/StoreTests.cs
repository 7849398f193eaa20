/*
 * Tests of the reward ad shown after a game over, of store purchases answered through
 * UnityPurchasing's test answer, and of JsonUtil array parsing. The mixer helper reads a named
 * float from the AudioManager's mixer, so the tests can check that sound is muted while the ad
 * plays and restored afterwards.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Finds the object tagged AudioManager and returns the named float from its mixer.
    /// </summary>
    static float mixer(string name)
    {
        GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>().mixer.GetFloat(name, out float v);
        return v;
    }

    [Fact]
    public void TheRewardAdAddsAFifthOfTheRunsCoinsWhileTimeAndSoundStandStill()
    {
        // Music is set to -20 before play, so the check after the ad can tell the restored level
        // apart from the -80 mute.
        Host host = Play.start();
        // A retry first: the button of the level left behind hears no more of the ad.
        host.run("frames 10", "click settings", "click bgm -20", "click play", "frames 2", "click gameover", "frames 3", "click retry", "frames 2", "click gameover", "frames 3");
        Assert.Contains("ad=\"Get A Bonus 20%\"", host.show());
        // With 1000 coins earned in the run, the 20% bonus works out to 200, as the label checked
        // below shows.
        Object.FindObjectOfType<UpdateCoins>().addCoins(1000, false);
        int coins = StaticVariables.coins;

        // One frame after the click, time is stopped and both the music and effects channels are
        // at -80.
        host.run("click ad", "frames 1");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(-80, mixer("BGMVolume"));
        Assert.Equal(-80, mixer("EFVolume"));
        host.run("frames 3");
        Assert.Equal(coins + 200, StaticVariables.coins);
        // The new total appears between plus signs in the PlayerPrefs save, so the bonus was
        // stored as well as added.
        Assert.Contains("+" + (coins + 200) + "+", PlayerPrefs.GetString(GameManager.SAVE_NAME));
        Assert.Contains("coinsLabel=\"Coins Earned:\t1,000 + 200\"", host.show());
        Assert.DoesNotContain(" ad=", host.show());
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(-20, mixer("BGMVolume"));
    }

    [Fact]
    public void AnAdWatchedWithNoCoinsEarnedPaysNothing()
    {
        Host host = Play.start();
        host.run("frames 10", "click play", "frames 2", "click gameover", "frames 3");
        Level.hold(new Vector3(0, 10, 0));
        // With no coins earned, 20% is 0, so the total stays the same and the button is still
        // offered.
        Object.FindObjectOfType<UpdateCoins>().coinsEarned = 0;
        int coins = StaticVariables.coins;
        host.run("click ad", "frames 5");
        Assert.Equal(coins, StaticVariables.coins);
        Assert.Contains(" ad=\"Get A Bonus 20%\"", host.show());
    }

    [Fact]
    public void TheStoreAnswersUnpaidAndGrantsNothing()
    {
        Host host = Play.start();
        // No test answer is set here, and neither purchase nor restore changes the coins, the
        // supporter flag or the cards.
        host.run("frames 10", "click buy early_support", "click buy base_4", "click restore");
        Assert.Contains("coins=0 overall=0 supporter=False", host.show());
        Assert.Contains("cards=1,0/1,0,0,0,0", host.show());
    }

    [Fact]
    public void PaidProductsGrantTheirCoinsAndSupportUnlocksEveryLevel()
    {
        Host host = Play.start();
        host.run("frames 10");
        int[] grants = { 250000, 750000, 1500000, 10000000, 50000000 };
        for (int i = 0; i < 5; i++)
        {
            int coins = StaticVariables.coins;
            // A null answer before each buy lets the product grant its coins; base_2, for example,
            // adds 1,500,000.
            UnityPurchasing.setTestAnswer(null);
            host.run("click buy base_" + i);
            Assert.Equal(coins + grants[i], StaticVariables.coins);
        }
        UnityPurchasing.setTestAnswer(null);
        string shown = host.run("click buy early_support", "show");
        Assert.Contains("supporter=True", shown);
        Assert.Contains("cards=1,0/1,1,1,1,1", shown);
        Assert.Contains("+True+0*+", PlayerPrefs.GetString(GameManager.SAVE_NAME));
        // As a supporter, level3 can be played, and its game over shows no ad button.
        Assert.Contains("scene=3 ", host.run("click level3", "click play", "frames 2", "show"));
        Assert.DoesNotContain(" ad=", host.run("click gameover", "frames 3", "show"));
    }

    [Fact]
    public void ADuplicateSupporterPurchaseStillMakesASupporter()
    {
        Host host = Play.start();
        host.run("frames 10");
        // The store answers with a duplicate-transaction failure, yet the player still becomes a
        // supporter.
        UnityPurchasing.setTestAnswer(PurchaseFailureReason.DuplicateTransaction);
        Assert.Contains("supporter=True", host.run("click buy early_support", "show"));
    }

    [Fact]
    public void JsonArrayIsReadUnderItsKey()
    {
        // Only the array under the "digits" key is read, and each of its string elements is
        // converted with int.Parse.
        Assert.Equal(new[] { 3, 1, 4 }, JsonUtil.JsonStringToArray("{\"digits\":[\"3\",\"1\",\"4\"],\"other\":[]}", "digits", int.Parse));
    }
}
