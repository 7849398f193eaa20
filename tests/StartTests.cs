/*
 * Tests of game start-up through the Play host, which runs scripted commands and returns the state
 * they show. A first start shows the welcome and writes a default save. A second start on the same
 * data directory reloads the coins and overall values saved from the first. The device's save
 * still wins after the cloud files are deleted or an older cloud save is put in their place.
 */
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartWritesTheDefaultSaveAndOpensTheWelcome()
    {
        // Ten frames run before the state is printed, and the returned text is what each assert
        // checks.
        string shown = Play.start().run("frames 10", "show");
        Assert.Contains("scene=0 coins=0 overall=0", shown);
        Assert.Contains("welcome=shown", shown);
        Assert.Matches(@"save=[0-9/:-]+\+c0,True,0\.0,0\.0,0\.0,0\.0,\+2,True,\*3,False,\+0\+False\+0\+0$", shown);
        Assert.True(GameManager.instance.firstTime);
    }

    [Fact]
    public void StartOnASavedGameLoadsItsCoinsAndOverall()
    {
        // Both starts share one data directory, so the second start reads what saveData wrote
        // during the first.
        string dir = Play.newDataDir();
        Play.start(dir).run("frames 10");
        StaticVariables.coins = 1234;
        StaticVariables.overall = 56;
        GameManager.instance.saveData();

        string shown = Play.start(dir).run("frames 10", "show");
        Assert.Contains("coins=1234 overall=56", shown);
        Assert.Contains("welcome=hidden", shown);

        // The device's save stands, from the first load on, when the cloud's is gone or behind it.
        File.Delete(Path.Combine(dir, "cloudonce-device.json"));
        File.Delete(Path.Combine(dir, "cloudonce-cloud.json"));
        Host again = Play.start(dir);
        Assert.Contains("coins=1234 overall=56", again.run("frames 1", "show"));
        Assert.Contains("coins=1234 overall=56", again.run("frames 10", "show"));
        SaveMenuTests.putInCloud(dir, SaveMenuTests.save(5, 10));
        // The cloud save built from 5 and 10 is ignored here, and the device's 1234 and 56 stay.
        Assert.Contains("coins=1234 overall=56", Play.start(dir).run("frames 10", "show"));
    }
}
