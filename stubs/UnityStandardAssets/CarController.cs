// Stand-in for the engine maker's sample car controller: steers the two front wheels, drives all
// four, brakes, and holds the rear wheels with the handbrake, through the WheelColliders.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    /// <summary>
    /// Sends the clamped inputs straight to the wheel colliders; unlike the sample controller, it
    /// has no top speed or traction control, and the footbrake only brakes, never reverses.
    /// </summary>
    public class CarController : MonoBehaviour
    {
        public WheelCollider[] m_WheelColliders = new WheelCollider[4];
        public float m_MaximumSteerAngle = 25f;
        public float m_FullTorqueOverAllWheels = 2000f;
        public float m_BrakeTorque = 20000f;
        public float m_MaxHandbrakeTorque = 100000000f;

        public float BrakeInput { get; private set; }
        public float CurrentSteerAngle { get; private set; }

        public void Move(float steering, float accel, float footbrake, float handbrake)
        {
            steering = Mathf.Clamp(steering, -1, 1);
            accel = Mathf.Clamp(accel, 0, 1);
            BrakeInput = footbrake = -1 * Mathf.Clamp(footbrake, -1, 0);
            handbrake = Mathf.Clamp(handbrake, 0, 1);

            CurrentSteerAngle = steering * m_MaximumSteerAngle;
            m_WheelColliders[0].steerAngle = CurrentSteerAngle;
            m_WheelColliders[1].steerAngle = CurrentSteerAngle;
            for (int i = 0; i < 4; i++)
            {
                m_WheelColliders[i].motorTorque = accel * (m_FullTorqueOverAllWheels / 4f);
                m_WheelColliders[i].brakeTorque = footbrake * m_BrakeTorque;
            }
            if (handbrake > 0)
            {
                m_WheelColliders[2].brakeTorque = handbrake * m_MaxHandbrakeTorque;
                m_WheelColliders[3].brakeTorque = handbrake * m_MaxHandbrakeTorque;
            }
        }
    }
}
