using UnityEngine;

/// <summary>
/// A car's settings. carNumber counts from 1, because part 0 of a level's save holds the level
/// count.
/// </summary>
public class EasySuspension : MonoBehaviour
{
    public float fuelConsumption = 0.0002f;
    public int carNumber = 1;
    public float rotationalTorque;
    public float jumpForce = 10f;
}
