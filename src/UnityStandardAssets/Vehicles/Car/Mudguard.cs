/*
 * Turns this object with the car's steering: each frame it applies CurrentSteerAngle as yaw on top
 * of the local rotation captured in Start.
 */
namespace UnityStandardAssets.Vehicles.Car
{
    using UnityEngine;
    using UnityEngine.UI;

    public class Mudguard : MonoBehaviour
    {
        public CarController carController;
        private Quaternion m_OriginalRotation;

        private void Start()
        {
            m_OriginalRotation = transform.localRotation;
        }

        private void Update()
        {
            transform.localRotation = m_OriginalRotation * Quaternion.Euler(0, carController.CurrentSteerAngle, 0);
        }
    }
}
