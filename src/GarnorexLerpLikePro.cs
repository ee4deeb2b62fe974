/*
 * Coroutines that interpolate a float or a Vector3 from startValue to endValue over overTime
 * seconds, measured with Time.time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class GarnorexLerpLikePro {

	static IEnumerator LerpIEnumerator(float overTime, float startValue, float endValue, float valueToLerp) {
		float startTime = Time.time;
		float startVal = startValue;

		while (Time.time < startTime + overTime) {
			// Example: overTime 2, startVal 0, endValue 8. After 0.5 seconds the fraction is 0.25
			// and the value is 2.
			valueToLerp = Mathf.Lerp(startVal, endValue, (Time.time - startTime) / overTime);
			yield return null;
		}

		// The loop can exit before the fraction reaches 1, so the end value is assigned exactly
		// here.
		valueToLerp = endValue;
	}

	static IEnumerator LerpIEnumerator(float overTime, Vector3 startValue, Vector3 endValue, Vector3 valueToLerp) {
		float startTime = Time.time;
		Vector3 startVal = startValue;

		while (Time.time < startTime + overTime) {
			valueToLerp = Vector3.Lerp(startVal, endValue, (Time.time - startTime) / overTime);
			yield return null;
		}

		valueToLerp = endValue;
	}
}
