using UnityEngine;

/* Controls basic icon rotations of power-up and tips. 
 * This script is only for visual eligance.
 * It is useless to assign it to brand new items.
 * 
 * Used by: Power-Up Icons, Tutorial Icons. 
 */ 
public class PowerUpRotater : MonoBehaviour {

    public int rotationSpeed;

    // Update is called once per frame
    void Update() {

        // Spins about all three axes at once, rotationSpeed degrees per second on each,
        // independent of frame rate.
        transform.Rotate(Vector3.one * rotationSpeed * Time.deltaTime);
    }
}
