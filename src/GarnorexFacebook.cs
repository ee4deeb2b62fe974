/*
 * Starts the Facebook SDK when the component wakes and logs an app-activation event once the SDK
 * is ready. If the SDK is not yet initialized, FB.Init is given InitCallback and OnHideUnity.
 * InitCallback activates and logs only on success, and OnHideUnity pauses or resumes the game
 * through Time.timeScale. If the SDK is already initialized, activation and logging happen
 * immediately.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

public class GarnorexFacebook : MonoBehaviour {
    // Use this for initialization
    void Awake () {
        if (!FB.IsInitialized) {
            FB.Init (InitCallback, OnHideUnity);
        } else {
            FB.ActivateApp();
            CallAppEventLogEvent();
        }
    }

    private void InitCallback () {
        if (FB.IsInitialized){
			FB.ActivateApp ();
            CallAppEventLogEvent();
			Debug.Log ("Facebook SDK is initialized");
		} else {
			Debug.Log ("Failed to Initialize the Facebook SDK");
		}
    }

    /// <summary>
    /// A timeScale of 0 freezes time-scaled updates while the game view is hidden; 1 restores
    /// normal speed.
    /// </summary>
    private void OnHideUnity (bool isGameShown) {
        if (!isGameShown) {
            //Pause the game - we are not interacting with the UI or Game
            Time.timeScale = 0;
        } else {
            //Resume the game - based on whether we are interacting with the UI or Game
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Checks run in order, so a response that has both an error and a raw result is logged only as
    /// an error.
    /// </summary>
    protected void Callback (IResult result) {
        if (!string.IsNullOrEmpty (result.Error)) {
            Debug.Log ("Error Response:\n" + result.Error);
        } else if (!string.IsNullOrEmpty (result.RawResult)) {
            Debug.Log ("Success Response:\n" + result.RawResult);
        } else if (result.Cancelled) {
            Debug.Log ("Cancel Response:\n" + result.Cancelled);
        } else {
            Debug.Log ("Empty Response\n");
        }
    }

    public void CallAppEventLogEvent() {
        string eventName = Facebook.Unity.AppEventName.ActivatedApp;
        // A null value means the event carries no amount to sum.
        float? theValueToSum = null;
        Dictionary<string, object> eventParameters = new Dictionary<string, object> ();
        eventParameters.Add(AppEventParameterName.Description, "Application Activated");
        FB.LogAppEvent (eventName, theValueToSum, eventParameters);
    }
}
