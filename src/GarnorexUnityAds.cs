using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded videos through Unity Ads: 1 doubles the coins on the results screen, -1 is the free
/// coins video of the daily bonus screen.
/// </summary>
public class GarnorexUnityAds : MonoBehaviour
{
    private const string rewardedPlacement = "rewardedVideo";
    private const int freeCoinsReward = 2000;

    public static GarnorexUnityAds Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void ShowRewardedAd(int rewardId)
    {
        if (!Advertisement.IsReady(rewardedPlacement))
        {
            Debug.Log("Rewarded video is not ready");
            return;
        }
        ShowOptions options = new ShowOptions();
        options.resultCallback = result => OnAdResult(result, rewardId);
        Advertisement.Show(rewardedPlacement, options);
    }

    /// <summary>
    /// Pays only for a video watched to the end.
    /// </summary>
    private void OnAdResult(ShowResult result, int rewardId)
    {
        if (result != ShowResult.Finished)
            return;

        if (rewardId == 1)
        {
            FindObjectOfType<RestartMenu>().OnWatchVideoCompleted();
        }
        else if (rewardId == -1)
        {
            if (GarnorexAnalytics.Instance.LogEarnVirtualCurrency != null)
                GarnorexAnalytics.Instance.LogEarnVirtualCurrency("Social Media Bonus", "Rewarded Video", "Coins", freeCoinsReward);
            SaveManager.AddCoins(freeCoinsReward);
        }
    }
}
