/*
 * Makes this object follow its wheel: each frame it adds the wheel's local offset from its start
 * position to this object's own start position. A wheel drop of 0.2 moves this object down 0.2.
 */
namespace UnityStandardAssets.Vehicles.Car
{
    using UnityEngine;
    using UnityEngine.UI;

    public class Suspension : MonoBehaviour
    {
        public GameObject wheel;
        private Vector3 m_TargetOriginalPosition;
        private Vector3 m_Origin;

        private void Start()
        {
            m_TargetOriginalPosition = wheel.transform.localPosition;
            m_Origin = transform.localPosition;
        }

        private void Update()
        {
            transform.localPosition = m_Origin + (wheel.transform.localPosition - m_TargetOriginalPosition);
        }
    }
}
