using System.Collections;
using UnityEngine;

public class ArrowEffect : MonoBehaviour
{
    Vector3 initialPosition;
    Vector3 endPosition;


    void Awake()
    {
        initialPosition = new Vector3(0, 2, 0);
        endPosition = initialPosition;
        endPosition.y += 0.5f;
        StartCoroutine("ArrowPong");
    }

    void OnEnable()
    {
        // Stopping first means a second copy never runs, whether started in Awake or at a re-enable.
        // Starting by name is what lets StopCoroutine by name find it.
        StopCoroutine("ArrowPong");
        StartCoroutine("ArrowPong");

    }

    void OnDisable()
    {
        StopCoroutine("ArrowPong");
    }

    IEnumerator ArrowPong()
    {
        while (true)
        {
            // The arrow rises over 0.4 seconds and falls over 0.5 seconds, forever.
            yield return LerpIEnumerator(0.4f, initialPosition, endPosition);
            yield return LerpIEnumerator(0.5f, endPosition, initialPosition);
        }
    }

    IEnumerator LerpIEnumerator(float overTime, Vector3 startValue, Vector3 endValue)
    {
        var startTime = Time.time;
        var startVal = startValue;

        while (Time.time < startTime + overTime)
        {
            transform.localPosition = Vector3.Lerp(startVal, endValue, (Time.time - startTime) / overTime);
            yield return null;
        }
        // This snaps to the exact end value, since the last frame's fraction is usually below 1.
        transform.localPosition = endValue;
    }


}
