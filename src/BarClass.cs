/*
 * Looks up the child Images named Potential and Full once in Awake and exposes them through
 * read-only properties.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarClass : MonoBehaviour
{

    Image potential;
    Image full;

	void Awake ()
    {
        potential = transform.Find("Potential").GetComponent<Image>();
        full = transform.Find("Full").GetComponent<Image>();
	}

    public Image Potential { get { return potential; } }
    public Image Full { get { return full; } }
}
