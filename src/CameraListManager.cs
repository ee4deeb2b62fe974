using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The last instance to run Awake becomes instance.
/// </summary>
public class CameraListManager : MonoBehaviour {

	public static CameraListManager instance;

	List<GameObject> cameraList;

	public int CurrentCameraIndex {
		get {
			return currentCameraIndex;
		}

		set {
			currentCameraIndex = value;
		}
	}

	int currentCameraIndex;

	void Awake(){
		instance = this;
		cameraList = new List<GameObject> ();

		// Child order sets the index used by MoveCamera.
		for (int i = 0; i < transform.childCount; i++) {
			cameraList.Add (transform.GetChild(i).gameObject);
		}

		currentCameraIndex = 0;
	}

	/// <summary> 
	/// Moves the camera to given index. The camera will lerp to the position of new camera within the time duration.
	/// </summary>
	/// <param name="index">The index of camera.</param>
	/// <param name="duration">Duration(in seconds).</param>
	public void MoveCamera(int index, float duration){
		// A request for the current index is ignored. Without a CameraSwitcher the index is not
		// updated either.
		if (currentCameraIndex != index && CameraSwitcher.Instance != null) {

            currentCameraIndex = index;
			CameraSwitcher.Instance.MoveCamera (duration, cameraList [index].transform.position, cameraList [index].transform.rotation);
		}
	}
}
