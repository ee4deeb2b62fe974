/*
 * Keeps the RateUs child shown, checking every frame, until the saved rate-us flag turns true,
 * then hides it.
 */
using UnityEngine;

public class RateUsCheck : MonoBehaviour {


    GameObject rateUs;

    void Start()
    {
        rateUs = transform.Find("RateUs").gameObject;
    }

    // Update is called once per frame
    void Update ()
    {
        if (!SaveManager.GetRateUs())
            rateUs.SetActive(true);
        else
            rateUs.SetActive(false);
    }
}
