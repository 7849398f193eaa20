using UnityEngine;

public class Coins : MonoBehaviour
{
    /// <summary>
    /// Set while a plane holds this coin; resetPlane clears it.
    /// </summary>
    public bool beingUsed;
}
