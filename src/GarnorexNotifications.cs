/*
 * Component holding a static user identifier string and a static debug message field.
 */
using UnityEngine;

public class GarnorexNotifications : MonoBehaviour {

	private static string userId = "YOUR_ONESIGNAL_USER_ID";

	static string oneSignalDebugMessage;

	void Start () {
		
	}

	public static void PushNotification(string text, float timeDelay){

	}
}
