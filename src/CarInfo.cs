/// <summary>
/// Reads a car record "c&lt;number&gt;,&lt;purchased&gt;,&lt;level&gt;.&lt;bought&gt;,..." with one
/// "level.bought" field for each of the four upgrades.
/// </summary>
public class CarInfo
{
	public class UpgradeInfo
	{
		public int upgradeLevel;
		public int upgradesAvailible;
	}

	public bool purchased;
	public UpgradeInfo upgrade1, upgrade2, upgrade3, upgrade4;

	public CarInfo(string info)
	{
		string[] infoSplt = info.Split(',');
		purchased = bool.Parse(infoSplt[1]);
		upgrade1 = readUpgrade(infoSplt[2]);
		upgrade2 = readUpgrade(infoSplt[3]);
		upgrade3 = readUpgrade(infoSplt[4]);
		upgrade4 = readUpgrade(infoSplt[5]);
	}

	static UpgradeInfo readUpgrade(string field)
	{
		string[] parts = field.Split('.');
		UpgradeInfo upgrade = new UpgradeInfo();
		upgrade.upgradeLevel = int.Parse(parts[0]);
		upgrade.upgradesAvailible = int.Parse(parts[1]);
		return upgrade;
	}
}
