/*
 * Drives a tracked vehicle from the W, A, S and D keys each frame by spinning the wheel objects,
 * scrolling the two track textures and moving or turning the vehicle's own transform. Each key is
 * checked on its own, so holding several keys applies each effect in turn within the same frame.
 */
using UnityEngine;

public class SimpleControl : MonoBehaviour
{
    public GameObject[] LeftWheels;
    public GameObject[] RightWheels;
    public GameObject LeftTrack;
    public GameObject RightTrack;

    /// <summary>
    /// wheelsSpeed is degrees per frame and forwardSpeed is units per frame, since neither is
    /// scaled by Time.deltaTime; tracksSpeed is a texture offset per second.
    /// </summary>
    public float wheelsSpeed = 2.0f;
    public float tracksSpeed = 2.0f;
    public float forwardSpeed = 1.0f;
    public float rotateSpeed = 1.0f;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.W))
        {
            // Left wheels turn by +wheelsSpeed and right wheels by -wheelsSpeed here; S reverses
            // both signs.
            foreach (var wheel in LeftWheels)
            {
                wheel.transform.Rotate(new Vector3(wheelsSpeed, 0, 0));
            }

            foreach (var wheel in RightWheels)
            {
                wheel.transform.Rotate(new Vector3(-wheelsSpeed, 0, 0));
            }

            // Scrolling the V texture offset animates the tread, and W moves both tracks the same
            // way.
            LeftTrack.transform.GetComponent<Renderer>().material.mainTextureOffset += new Vector2(0, Time.deltaTime * tracksSpeed);
            RightTrack.transform.GetComponent<Renderer>().material.mainTextureOffset += new Vector2(0, Time.deltaTime * tracksSpeed);

            // Translate works in local space, so the vehicle moves along its own facing.
            transform.Translate(new Vector3(0, 0, forwardSpeed));
        }
        if (Input.GetKey(KeyCode.S))
        {
            foreach (var wheel in LeftWheels)
            {
                wheel.transform.Rotate(new Vector3(-wheelsSpeed, 0, 0));
            }

            foreach (var wheel in RightWheels)
            {
                wheel.transform.Rotate(new Vector3(wheelsSpeed, 0, 0));
            }

            LeftTrack.transform.GetComponent<Renderer>().material.mainTextureOffset += new Vector2(0, Time.deltaTime * -tracksSpeed);
            RightTrack.transform.GetComponent<Renderer>().material.mainTextureOffset += new Vector2(0, Time.deltaTime * -tracksSpeed);

            transform.Translate(new Vector3(0, 0, -forwardSpeed));
        }
        if (Input.GetKey(KeyCode.A))
        {
            // For a turn both sides get the same wheel sign, the opposite of straight driving. The
            // tracks scroll in opposite directions, left forward and right back for A.
            foreach (var wheel in LeftWheels)
            {
                wheel.transform.Rotate(new Vector3(wheelsSpeed, 0, 0));
            }

            foreach (var wheel in RightWheels)
            {
                wheel.transform.Rotate(new Vector3(wheelsSpeed, 0, 0));
            }

            LeftTrack.transform.GetComponent<Renderer>().material.mainTextureOffset += new Vector2(0, Time.deltaTime * tracksSpeed);
            RightTrack.transform.GetComponent<Renderer>().material.mainTextureOffset += new Vector2(0, Time.deltaTime * -tracksSpeed);

            // Negative Y rotation yaws the vehicle left; the D branch mirrors every sign.
            transform.Rotate(new Vector3(0, -rotateSpeed, 0));
        }
        if (Input.GetKey(KeyCode.D))
        {
            foreach (var wheel in LeftWheels)
            {
                wheel.transform.Rotate(new Vector3(-wheelsSpeed, 0, 0));
            }

            foreach (var wheel in RightWheels)
            {
                wheel.transform.Rotate(new Vector3(-wheelsSpeed, 0, 0));
            }

            LeftTrack.transform.GetComponent<Renderer>().material.mainTextureOffset += new Vector2(0, Time.deltaTime * -tracksSpeed);
            RightTrack.transform.GetComponent<Renderer>().material.mainTextureOffset += new Vector2(0, Time.deltaTime * tracksSpeed);

            transform.Rotate(new Vector3(0, rotateSpeed, 0));
        }
    }
}
