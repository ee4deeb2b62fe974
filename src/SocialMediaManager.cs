/*
 * Handles the rating and social-follow buttons. The follow coroutines open the service's app link
 * and wait half a second of real time. They open the web page only if no pause message arrived,
 * taking a pause as a sign the app was left. Either way the reward is granted, its button hidden
 * and the choice saved.
 */
using UnityEngine;
using SimpleTween;
using System.Collections;

public class SocialMediaManager : MonoBehaviour {

    private bool leftApp;

    /// <summary>
    /// Set on any pause message; the follow coroutines clear it before opening a link and read it
    /// afterwards.
    /// </summary>
    void OnApplicationPause() {
        leftApp = true;
    }

    public void RateTheApp() {
        Application.OpenURL("market://details?id=com.example.racingincity2");

        transform.Find("MainMenu/RateUs").gameObject.SetActive(false);

        SaveManager.SetRateUs(true);
    }

    public void FacebookLike() {
        StartCoroutine(OpenFacebookPage());
    }

    private IEnumerator OpenFacebookPage() {
        leftApp = false;
        Application.OpenURL("fb://page/FACEBOOK_PAGE_ID");
        var startTime = Time.realtimeSinceStartup;
        // realtimeSinceStartup is not affected by the time scale, so the wait is half a real
        // second.
        while (Time.realtimeSinceStartup < startTime + 0.5f) {
            yield return null;
        }
        if (leftApp) {
            leftApp = false;
        } else {
            Application.OpenURL("https://www.facebook.com/examplestudio");
        }

        if (GarnorexAnalytics.Instance.LogEarnVirtualCurrency != null)
            GarnorexAnalytics.Instance.LogEarnVirtualCurrency("Social Media Bonus", "Facebook Like", "Coins", 2000);

        // Coins are added whether the app link or the web fallback was used.
        SaveManager.AddCoins(2000);

        transform.Find("DailyBonusMenu/ScrollRectFree/ContentPanel/LikeUsOnFacebook").gameObject.SetActive(false);

        SaveManager.SetFacebookLike(true);
        yield return null;
    }

    public void TwitterFollow() {
        StartCoroutine(OpenTwitterPage());
    }

    private IEnumerator OpenTwitterPage() {
        leftApp = false;
        Application.OpenURL("twitter://user?user_id=TWITTER_USER_ID");
        var startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < startTime + 0.5f) {
            yield return null;
        }
        if (leftApp) {
            leftApp = false;
        } else {
            Application.OpenURL("https://twitter.com/examplestudio");
        }

        if (GarnorexAnalytics.Instance.LogEarnVirtualCurrency != null)
            GarnorexAnalytics.Instance.LogEarnVirtualCurrency("Social Media Bonus", "Twitter Follow", "Coins", 2000);

        SaveManager.AddCoins(2000);

        transform.Find("DailyBonusMenu/ScrollRectFree/ContentPanel/TwitterFollow").gameObject.SetActive(false);

        SaveManager.SetTwitterFollow(true);
        yield return null;
    }

    public void WatchRewardedVideo() {

        GarnorexUnityAds.Instance.ShowRewardedAd(-1);
    }
}
