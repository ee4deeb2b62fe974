using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class Suspension : MonoBehaviour
    {
        // This script applies vertical offset to the car bodyto simulate
        // rear wheel drive suspension. It causes more weight to apply to rear tyres 
        // when accelerating.
        public GameObject wheel; // Object that moves with the spring.

        private Vector3 m_TargetOriginalPosition; // Relaxed position of wheel.
        private Vector3 m_Origin; // Point offset from for spring car bodyion.

        private void Start()
        {
            // store reference positions.
            m_TargetOriginalPosition = wheel.transform.localPosition;
            // Both rest positions are read once, so the body and wheel must be at rest when Start
            // runs.
            m_Origin = transform.localPosition;
        }

        /// <summary>
        /// Only the wheel's offset from rest is added: a wheel 0.05 above rest lifts the body 0.05
        /// above m_Origin.
        /// </summary>
        private void Update()
        {
            // transform car body, based on how far wheel has moved from it's relaxed position.
            transform.localPosition = m_Origin + (wheel.transform.localPosition - m_TargetOriginalPosition);
        }
    }
}
