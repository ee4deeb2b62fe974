using System.Collections;
using UnityEngine;

public class LoadingEffect : MonoBehaviour
{
    private RectTransform rectTransform;
    private Vector2 target = new Vector2(100, 0);

    void Awake()
    {
        rectTransform = transform.GetComponent<RectTransform>();
    }

    void OnEnable()
    {
        StartCoroutine(MoveRectTransform(rectTransform, 100, 3));
    }

    void OnDisable()
    {
        //Reset
        // The slide was started from an enumerator, which a stop by name cannot find. The position
        // goes back to zero so the next enable slides again from the start.
        StopAllCoroutines();
        rectTransform.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Moves the specified rectTransform.
    /// </summary>
    /// <param name="rect">Rect.</param>
    /// <param name="distance">Distance.</param>
    /// <param name="overTime">Over time.</param>
    IEnumerator MoveRectTransform(RectTransform rect, float distance, float overTime)
    {
        float startTime = Time.time;

        while (Time.time < startTime + overTime)
        {
            // Lerps from the current position with a growing t, so the motion eases out. Halfway
            // through the 3 seconds t is 0.5, and it nears 1 at the end.
            rectTransform.anchoredPosition = Vector2.Lerp(rectTransform.anchoredPosition, target, (Time.time - startTime) / overTime);
            yield return null;
        }
    }
}
