using UnityEngine;
using System.Collections;
using UnityStandardAssets.Vehicles.Car;


/// <summary>
/// The last instance to run Awake becomes Instance.
/// </summary>
public class CameraSwitcher : MonoBehaviour {

	private IEnumerator instanceIEnum;

	// Singleton
	public static CameraSwitcher Instance;


	void Awake(){
		Instance = this;
	}


	/// <summary> 
	/// Moves the camera to given position and rotation by given duration(in seconds).
	/// </summary>
	/// <param name="duration">Duration(in seconds).</param>
	/// <param name="position">Target position.</param>
	/// <param name="rotation">Target rotation.</param>
	public void MoveCamera (float duration, Vector3 position, Quaternion rotation)
	{

		// A duration of zero or less snaps at once, since a glide over zero would divide by zero.
		// More goes through the glide coroutine.
		if (duration <= 0f) {
			if (instanceIEnum != null) {
				// Stops any running glide, or it would overwrite the snapped pose on the next
				// frame.
				StopCoroutine (instanceIEnum);
			}

			transform.position = position;
			transform.rotation = rotation;
		} else {
			if (instanceIEnum != null) {
				StopCoroutine (instanceIEnum);
			}

			// The enumerator is kept so a later call can stop this glide; only one glide runs at a
			// time.
			instanceIEnum = LerpToPosition(duration, position, rotation);
			StartCoroutine(instanceIEnum);
		}
	}


	/// <summary> 
	/// Lerp to position.
	/// </summary>
	/// <param name="overTime">Duration of lerping(in seconds).</param>
	/// <param name="newPosition">New position of camera.</param>
	/// <param name="newRotation">New rotation of camera.</param>
	/// <param name="useRelativeSpeed">This parameter isn't used.</param>
	IEnumerator LerpToPosition(float overTime, Vector3 newPosition, Quaternion newRotation, bool useRelativeSpeed = false) {

		// The start pose is read when the glide begins, so an interrupted glide continues from
		// wherever the camera stopped.
		float startTime = Time.time;
		Vector3 startingPos = transform.position;
		Quaternion startingRotation = transform.rotation;

		while (Time.time <= startTime + (overTime)) {
			transform.position = Vector3.Lerp (startingPos, newPosition, (Time.time - startTime) / (overTime));
			transform.rotation = Quaternion.Slerp (startingRotation, newRotation, (Time.time - startTime) / (overTime));
			yield return null;
		}

		// The last loop frame ends with a fraction below 1, so the exact target is set here.
		transform.position = newPosition;
		transform.rotation = newRotation;
	}


}
