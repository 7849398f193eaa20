using UnityEngine;


namespace UnityStandardAssets.Vehicles.Car
{
    /// <summary>
    /// Lights the brake lamp while brake input is positive.
    /// </summary>
    public class BrakeLight : MonoBehaviour
    {
        public CarController car;                               // Reference to the car controller.
        private Renderer m_Renderer;                            // Reference to the renderer


        // Use this for initialization
        private void Start()
        {
            m_Renderer = GetComponent<Renderer>();
        }

        
        // Update is called once per frame
        private void Update()
        {
            // Any positive brake input, however small, turns the lamp fully on.
            m_Renderer.enabled = car.BrakeInput > 0;
        }
    }
}
