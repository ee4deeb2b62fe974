/*
 * Spins its object around the Y axis at a frame-rate-independent speed.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ActRotatorExample : MonoBehaviour {
	[Range(1, 100)]public float speed = 5f;
	
	void Update () {
		transform.Rotate(0, speed * Time.deltaTime, 0);
    }
}
