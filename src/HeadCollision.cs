/*
 * Sets flags on the car's CarUserControl when this sphere touches terrain or ends up more than 10
 * units from the car. The sphere starts as a trigger and becomes solid after its first terrain
 * contact.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class HeadCollision : MonoBehaviour {

    public GameObject car;
    public float distance;

	// Use this for initialization
    void Start() {
        GetComponent<SphereCollider>().isTrigger = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.Equals("Terrain"))
        {
            car.GetComponent<CarUserControl>().headHit = true;
            GetComponent<SphereCollider>().isTrigger = false;
        }
    }

    void LateUpdate() {
        distance = Vector3.Distance(car.transform.position, transform.position);
        if (Vector3.Distance(car.transform.position, transform.position) > 10) {
            car.GetComponent<CarUserControl>().lostDriver = true;
        }
    }
}
