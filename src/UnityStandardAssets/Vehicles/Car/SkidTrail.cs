/*
 * From the frame after Start, checks every frame whether its parent has no parent of its own. Once
 * that is true, it schedules its own destruction after m_PersistTime seconds.
 */
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class SkidTrail : MonoBehaviour
    {
        [SerializeField]private float m_PersistTime;

        private System.Collections.IEnumerator Start()
        {
            for (;;)
            {
                yield return null;
                if (transform.parent.parent == null)
                {
                    Destroy(gameObject, m_PersistTime);
                }
            }

        }
    }
}
