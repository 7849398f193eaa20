using UnityEngine;

[CreateAssetMenu(menuName = "Cards/CarCard")]
public class CarCard : Card
{
    /// <summary>
    /// Car number, as in the "c&lt;number&gt;" record.
    /// </summary>
    public int number;
    public GameObject Car;
    public Upgrade upgrade1;
    public Upgrade upgrade2;
    public Upgrade upgrade3;
    public Upgrade upgrade4;
}
