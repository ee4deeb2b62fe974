/*
 * Spins this object about the world Y axis while idle, and lets a single touch that hits a
 * collider in layerMask drag it around by hand. The direction of the last drag sets which way the
 * idle spin turns.
 */
using UnityEngine;
using System.Collections;

public class Rotater : MonoBehaviour {

	/// <summary>
	/// When set, both the idle spin and touch handling stop.
	/// </summary>
	bool isRotateLocked;
	public float rotationRate=0.5f;
	public bool IsRotateLocked{
		get{ return isRotateLocked;}
		set{ isRotateLocked = value;}
	}
	bool isRotating = true, rotatingLeft = true;
	float timeTouchPhaseEnded, itemTimeTouchPhaseEnded;
	RaycastHit hit;
	public LayerMask layerMask;
	IEnumerator instanceIEnum;

	// Runs once a rendered frame, so each touch phase and drag delta is read once. The idle spin
	// keeps its rate of rotationRate degrees per fixed step.
	void Update(){
		if(isRotating && !isRotateLocked){
			if(rotatingLeft == true){
				transform.Rotate(0 ,rotationRate * Time.deltaTime / Time.fixedDeltaTime ,0, Space.World);
			}
			else{
				transform.Rotate(0 , -rotationRate * Time.deltaTime / Time.fixedDeltaTime ,0, Space.World);
			}
		}
		// Lifting every finger resumes the idle spin.
		if(Input.touchCount == 0){
			isRotating = true;
		}
		if(Input.touchCount > 0 && !isRotateLocked){
			Touch myTouch = Input.GetTouch (0);
			Ray ray = Camera.main.ScreenPointToRay (myTouch.position);
			// Only the first touch is raycast, and nothing happens unless exactly one finger is
			// down and it hits within 50 units.
			if(Physics.Raycast (ray, out hit , 50f, layerMask.value) && Input.touchCount == 1){
				if (myTouch.phase == TouchPhase.Began) {
					isRotating = false;
				}
				if (myTouch.phase == TouchPhase.Stationary) {
					isRotating = false;
				}
				if (myTouch.phase == TouchPhase.Moved) {
					// A left drag (negative delta x) turns the object positively and sets
					// rotatingLeft, whose idle spin is also positive, so the spin carries on the
					// way it was dragged.
					transform.Rotate(0 , -myTouch.deltaPosition.x * rotationRate * 2 ,0, Space.World);
					isRotating = true;
					if(myTouch.deltaPosition.x < 0){
						rotatingLeft = true;
					}
					else{
						rotatingLeft =false;
					}
				}
				if(myTouch.phase == TouchPhase.Ended){
					isRotating = true;
				}
			}
		}
	}
}
