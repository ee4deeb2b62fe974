using System.Collections;
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    /// <summary>
    /// The mark is kept until the wheel it hangs from is removed, then lingers for m_PersistTime
    /// seconds.
    /// </summary>
    public class SkidTrail : MonoBehaviour
    {
        // This script is attached to the pooled skidmark objects.
        // It will first contain null references, wheel will be assigned
        // By the WheelEffects script and is used to parent the mark object
        // To the wheel, so it moves along with the wheel.
        [SerializeField] private float m_PersistTime; // How long the pooled object should remain visible.

        // coroutine repeatedly polls wheel object, it nulls it's reference when
        // wheel is gone, to allow this object to be recycled via object pooling.
        // When this object is recycled, it is first disabled, which causes the
        // coroutine to exit. When the object is re-used, it is re-enabled, which
        // starts the coroutine again.
        private IEnumerator Start()
        {
            // The loop never ends by itself; it stops only when the object is disabled.
            while (true)
            {
                yield return null;

                // remove from wheel, and persist for a bit, then recycle.
                if (transform.parent.parent == null)
                {
                    Destroy(gameObject, m_PersistTime);
                }
            }
        }
    }
}
