/*
 * Holds one result star's StarFull image and its RectTransform. Awake records the image's starting
 * anchored position in starLoc, which the star animation treats as the resting spot.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarClass : MonoBehaviour
{
    RectTransform starRectTransform;
    Image full;
    public Vector2 starLoc;

    private void Awake()
    {
        full = transform.Find("StarFull").GetComponent<Image>();
        starRectTransform = full.transform.GetComponent<RectTransform>();
        starLoc = starRectTransform.anchoredPosition;
    }

    public RectTransform StarRectTransform { get { return starRectTransform; } set { starRectTransform = value; } }
    public Image Full { get { return full; } set { full = value; } }
}
