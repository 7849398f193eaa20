/*
 * Runs the menu through the host to check the garage: which car and level cards may be chosen, the
 * loading screen, spending coins on cars and upgrades, and what a run writes to the save.
 * GameManager.instance carries the choices from the menu into the level and back.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

public class GarageTests
{
    [Fact]
    public void LockedCarsAndLevelsAreRefusedAndTheChosenOnesArePlayed()
    {
        Host host = Play.start();
        // Car 1 and level 3 are locked, so both clicks are refused: the manager keeps car card 0
        // and scene 2, and car 1's record stays unpurchased.
        host.run("frames 10", "click car1", "click level3");
        GameManager manager = GameManager.instance;
        Assert.Same(host.carCards[0].Car, manager.car);
        Assert.Equal(2, manager.sceneToLoad);
        Assert.Contains("c1,False,0.0,0.0,0.0,0.0,", StaticVariables.cars);

        // Play loads scene 2 within two frames, and the car in the level is named Car(Clone).
        Assert.Contains("scene=2 ", host.run("click car0", "click level2", "click play", "frames 2", "show"));
        Assert.Equal("Car(Clone)", Level.car().name);
        Assert.Contains("*c1,False,", PlayerPrefs.GetString(GameManager.SAVE_NAME));
        Assert.Contains("scene=0 ", host.run("click menu", "frames 2", "show"));
        // Going back to the menu keeps the same manager, the one on the object tagged
        // AudioManager.
        Assert.Same(manager, GameManager.instance);
        Assert.True(manager == GameObject.FindGameObjectWithTag("AudioManager").GetComponent<GameManager>());
    }

    [Fact]
    public void LoadingScreenLoadsTheChosenSceneWithProgress()
    {
        Host host = Play.start();
        host.run("frames 10");
        SceneManager.LoadScene(1);
        host.run("frames 2");
        Assert.Contains("scene=1 coins=0 overall=0 supporter=False banner=Loading progress=0 ", host.show());
        // 0.33 and 0.67 are 0.3 / 0.9 and 0.6 / 0.9, from the stub's steps of 0.3 towards 0.9; the
        // third frame reaches 0.9 and switches to scene 2.
        Assert.Contains("progress=0.33", host.run("frames 1", "show"));
        Assert.Contains("progress=0.67", host.run("frames 1", "show"));
        Assert.Contains("scene=2 ", host.run("frames 1", "show"));
    }

    [Fact]
    public void CoinsPayForPurchasesAndUpgradesOrAreShort()
    {
        Host host = Play.start();
        host.run("frames 10");
        GameManager manager = GameManager.instance;
        StaticVariables.coins = 1500;
        // With 1500 coins, a price of 2000 gives 1500 − 2000 = −500, and purchase then refuses it;
        // 300 goes through, and 1200 is saved.
        Assert.Equal(-500, manager.purchaseTransaction(2000));
        Assert.False(manager.purchase(2000));
        Assert.True(manager.purchase(300));
        Assert.Contains("+1200+", PlayerPrefs.GetString(GameManager.SAVE_NAME));

        Upgrade jump = manager.upgrades[3];
        // The first jump step takes 1000 coins, from 1200 to 200; the second call also returns 0
        // but the level stays at 1, so 0 alone does not mean a level was bought.
        Assert.Equal(0, manager.purchaseUpgrade(jump));
        Assert.Equal(200, StaticVariables.coins);
        Assert.Equal(0, manager.purchaseUpgrade(jump));
        Assert.Equal((1, 1), (jump.upgradeLevel, jump.upgradesAvailible));
        StaticVariables.coins = 5000;
        manager.purchaseUpgrade(jump);
        // Both downgrades are accepted, and after two more calls the upgrade ends at level 2 of 2
        // with 4000 coins.
        Assert.True(manager.requestDowngrade(jump));
        Assert.True(manager.requestDowngrade(jump));
        Assert.Equal(1, manager.purchaseUpgrade(jump));
        Assert.Equal(0, manager.purchaseUpgrade(jump));
        Assert.Equal((2, 2, 4000), (jump.upgradeLevel, jump.upgradesAvailible, StaticVariables.coins));
        jump.upgradeLevel = jump.upgradesAvailible = jump.numberOfUpgrades;
        // At the top level, with every upgrade available, the call returns -1.
        Assert.Equal(-1, manager.purchaseUpgrade(jump));

        jump.upgradeLevel = 3;
        host.run("click play", "frames 2");
        // 10 to 20 in five steps: level 3 jumps with 16.
        Assert.Equal(16, Level.car().GetComponent<EasySuspension>().jumpForce);
        Level.hold(new Vector3(0, 50, 0));
        host.run("button Jump down", "frames 1", "button Jump up");
        // The held car starts at rest, so after the jump its upward speed is the jump force, 16,
        // to whole units.
        Assert.Equal(16, Level.car().GetComponent<Rigidbody>().velocity.y, 0);
    }

    [Fact]
    public void ARunRecordsTheCarsUpgradesAndOnlyALargerBestDistance()
    {
        Host host = Play.start();
        host.run("frames 10");
        GameManager.instance.upgrades[1].upgradeLevel = 1;
        GameManager.instance.upgrades[1].upgradesAvailible = 2;
        host.run("click play", "frames 2");
        // 120.4 is kept as 120 in the level record.
        Level.car().GetComponent<CarUserControl>().furthestDistance = 120.4f;
        host.run("click saverun");
        // Upgrade 1 at level 1 of 2 available appears as 1.2 in the car record; at quit, level 2
        // makes it 2.2.
        Assert.Contains("c0,True,0.0,1.2,0.0,0.0,", StaticVariables.cars);
        Assert.Contains("2,True,120,", StaticVariables.levels);
        // Car 1's record leaves car 10's alone.
        StaticVariables.cars.Add("c10,True,3.3,0.0,0.0,0.0,");
        GameManager.instance.saveCarInfo("c1,False,1.1,0.0,0.0,0.0,");
        Assert.Contains("c10,True,3.3,0.0,0.0,0.0,", StaticVariables.cars);
        Assert.Contains("c1,False,1.1,0.0,0.0,0.0,", StaticVariables.cars);

        host.run("click retry", "frames 2");
        Level.car().GetComponent<CarUserControl>().furthestDistance = 80;
        // A shorter run of 80 leaves the best at 120, both in memory and in the save.
        host.run("click saverun");
        Assert.Contains("2,True,120,", StaticVariables.levels);
        Assert.Contains("+2,True,120,*", PlayerPrefs.GetString(GameManager.SAVE_NAME));

        GameManager.instance.upgrades[1].upgradeLevel = 2;
        host.run("quit");
        Assert.Contains("c0,True,0.0,2.2,0.0,0.0,", StaticVariables.cars);
    }
}
