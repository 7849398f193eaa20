/*
 * Upgrade asset that sets the main car's suspension jump force in equal steps from minJump toward
 * maxJump.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Upgrades/JumpUpgrade")]
public class JumpUpgrade : Upgrade
{
    public float maxJump;
    public float minJump;

    public string name = "Jump";

    void Awake()
    {
        name = "Jump";

    }

    public override void issueUpgrade()
    {
        GameObject car = GameObject.FindGameObjectWithTag("MainCar");
        // Example: min 10, max 20, 5 upgrades and level 2 give a step of 2 and a force of 14.
        float jumpDif = maxJump - minJump;
        jumpDif /= numberOfUpgrades;
        float setTo = minJump + (jumpDif * upgradeLevel);
        car.GetComponent<EasySuspension>().jumpForce = setTo;
    }
}
