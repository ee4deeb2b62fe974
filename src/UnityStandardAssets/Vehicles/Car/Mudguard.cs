using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class Mudguard : MonoBehaviour
    {
        public CarController carController; // Reference to the car controller.
        private Quaternion m_OriginalRotation; // Relative rotation of the part to the parent.

        private void Start()
        {
            // save the original rotation of the steering object
            m_OriginalRotation = transform.localRotation;
        }

        private void Update()
        {
            // Adds the steer angle about local Y on top of the rest rotation, so the guard turns
            // with the wheels.
            transform.localRotation = m_OriginalRotation*Quaternion.Euler(0f, carController.CurrentSteerAngle, 0f);
        }
    }
}
