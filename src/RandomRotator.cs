/*
 * Gives the object a random spin scaled by tumble and moves it to a random height.
 */
using UnityEngine;

public class RandomRotator : MonoBehaviour {
    [SerializeField]
    private float tumble;
    public Rigidbody rig;
    public Transform trans;
    private void Start()
    {
        resetTumble();
    }

    public void resetTumble()
    {
        rig.angularVelocity = Random.insideUnitSphere * tumble;
        // The int overload of Random.Range excludes its maximum, so the height is 70 to 189.
        Vector3 newLoc = new Vector3(transform.position.x, Random.Range(70, 190), transform.position.z);
        transform.position = newLoc;
        trans.position = newLoc;
    }
}
