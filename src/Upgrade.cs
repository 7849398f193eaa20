using UnityEngine;

/// <summary>
/// A car upgrade: upgradesAvailible levels are bought, upgradeLevel of them are in use.
/// </summary>
public abstract class Upgrade : ScriptableObject
{
    public int upgradeLevel;
    public int upgradesAvailible;
    public int numberOfUpgrades = 5;
    public int purchasePrice;

    public bool maxedOut()
    {
        return upgradeLevel >= numberOfUpgrades;
    }

    /// <summary>
    /// True when a bought level lies above the one in use; apply raises to it.
    /// </summary>
    public bool freeUpgrade(bool apply)
    {
        if (upgradesAvailible <= upgradeLevel)
            return false;
        if (apply)
            upgradeLevel++;
        return true;
    }

    /// <summary>
    /// True when another level can be bought and the coins cover it; apply buys and raises it.
    /// </summary>
    public bool upgrade(int coins, bool apply)
    {
        if (upgradesAvailible >= numberOfUpgrades || coins < purchasePrice)
            return false;
        if (apply)
        {
            upgradesAvailible++;
            upgradeLevel++;
        }
        return true;
    }

    public bool downGrade()
    {
        if (upgradeLevel <= 0)
            return false;
        upgradeLevel--;
        return true;
    }

    public abstract void issueUpgrade();
}
