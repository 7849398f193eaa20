using System.Collections.Generic;
using UnityEngine;

public abstract class PlaneScript : MonoBehaviour {
 
    public float heightScale = 5f;
    public float heightOverDistanceIncrease = 750f;
    public float detailScale = 10f;
    public float planeScale = 1f;
    public float heightIntensity = 2f;
    public float localXScale;
    public float localZScale;
    public float coinFlux = 1.5f;
    public float smallFlux = 3.1f;
    public float largeFlux = 1.8f;
    public int coinCluster = 5;


    // must be implemented by all planes. 
    // accept an offset in the x and y direction
	//   when the plane is being reused
	public abstract void UpdateMesh(float offsetX = 0, float offsetY = 0);
	public List<GameObject> objects = new List<GameObject>();
	public GameObject generator;
	public float coinLift;
	public float cactusLift;
	public float pillarLift;
	public float pyramidLift;

	void Awake() {
		generator =  GameObject.FindGameObjectWithTag("Generator");
	}

	public void resetPlane() {
		// Every MeshCollider on this plane is destroyed, so UpdateMesh has to add a new one if the
		// reused plane needs collisions.
		MeshCollider[] colliders = this.gameObject.GetComponents<MeshCollider>();
		foreach (MeshCollider collider in colliders) {
			Destroy(collider);
		}
		foreach (GameObject go in objects) {
			// deactivate the game object and reset their states
			go.SetActive(false);

			// Deactivating a coin does not clear beingUsed, so it is reset here.
			if (go.tag.Equals("Coins")) {
				go.GetComponent<Coins>().beingUsed = false;
			}

			Transform t = go.GetComponent<Transform>();
			// reset position, and rotation
			t.SetPositionAndRotation(Vector3.zero, Quaternion.Euler(t.localEulerAngles.x, 0, 0));

			// disable collisions if terrain
			if (go.tag.Equals("Terrain")) {
				
				// A missing MeshCollider or Rigidbody throws and is swallowed; if the collider is
				// missing, the Rigidbody is left unchanged.
				try {
					go.GetComponent<MeshCollider>().isTrigger = true;
					go.GetComponent<Rigidbody>().isKinematic = true;
				} catch {
					// only disable collisions if we have colliders
				}
			}
		}
		// The list is emptied only after every object in it has been deactivated.
		objects.Clear();
	}

}
