/*
 * A static wrapper around Google Mobile Ads that Awake sets up. It stores the instance and unit
 * ids, creates and loads a normal interstitial and a house interstitial, and loads a bottom smart
 * banner that starts hidden. A closed interstitial is replaced by a fresh loaded one. The show
 * methods run only when ads are not removed and more than two level ends are saved. They take the
 * banner flag and the house-ad percentage from GarnorexJSONReader's converter, and they log
 * exceptions instead of throwing. The static methods rely on Awake having set the ids and views.
 */
using UnityEngine;
using UnityEngine.Events;
using GoogleMobileAds.Api;
using System;

public class GarnorexAds : MonoBehaviour {

	private static string interstitialID;
	private static string bannerID;
    private static string houseID;

    private static RewardBasedVideoAd rewardBasedVideo;
    private static InterstitialAd normalAdInterstitialView;
    private static InterstitialAd houseAdInterstitialView;
    private static BannerView bannerView;
    private static AdRequest adRequestor;
    private static GarnorexAds instance;

	public static GarnorexAds Instance { 
		get {
			return instance;
		}
	}

    void Awake(){
        Initialization();
    }

    void Initialization(){
		instance = this;
		interstitialID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		bannerID = "YOUR_BANNER_AD_UNIT_ID";
        houseID = "YOUR_HOUSE_AD_UNIT_ID";
        OnCreateNormalAd ();
        OnCreateHouseAd();
		RequestBanner ();
	}

    private void GetHashedId(){
    }

	void RequestBanner(){
		// The banner is hidden right after loading, so it appears only through ShowBannerAd.
		bannerView = new BannerView (bannerID, AdSize.SmartBanner, AdPosition.Bottom);
		adRequestor = new AdRequest.Builder ().Build ();
		bannerView.LoadAd (adRequestor);
		bannerView.Hide ();
	}

	public static void OnCreateNormalAd(){
		normalAdInterstitialView = new InterstitialAd (interstitialID);
		normalAdInterstitialView.OnAdClosed += HandleNormalAdClosed;
		LoadInsterstitialAd(normalAdInterstitialView);
    }

    public static void OnCreateHouseAd() {
        houseAdInterstitialView = new InterstitialAd(houseID);
        houseAdInterstitialView.OnAdClosed += HandleHouseAdClosed;
        LoadInsterstitialAd(houseAdInterstitialView);
    }

	public static void LoadInsterstitialAd(InterstitialAd interstitialView){
		// A view that is already loaded is not requested again.
		if(!interstitialView.IsLoaded ()) {
			AdRequest adRequestor = new AdRequest.Builder ().AddTestDevice ("SIMULATOR" ).Build ();
			interstitialView.LoadAd (adRequestor);
		}
	}

    /// <summary>
    /// An interstitial shows once, so a new one is made and loaded after close for the next show.
    /// </summary>
    public static void HandleNormalAdClosed(object sender, EventArgs args) {
        OnCreateNormalAd();
    }

    public static void HandleHouseAdClosed(object sender, EventArgs args) {
        OnCreateHouseAd();
    }

    public static void ShowInterstitialAd(int percantage){
		// A level-end count of 3 or more passes the check; 2 does not.
		if (!SaveManager.GetRemoveAds () && SaveManager.GetLevelEndCount () > 2) {
			try {
				// If the normal interstitial is not loaded, nothing is shown, even when the house
				// ad is ready.
				if (normalAdInterstitialView.IsLoaded ()) {
                    // The integer Random.Range excludes its maximum and gives 1 to 99. With
                    // percantage 92, 92 of the 99 values pass; 0 never shows and 99 or more always
                    // shows.
                    int randomValue = UnityEngine.Random.Range(1, 100);
					if (randomValue <= percantage) {
                        randomValue = UnityEngine.Random.Range(1, 100);
                        // A second roll picks the house ad only when it is loaded and the roll is
                        // at most the remote percentage. The converter's default of 0 never picks
                        // it, so the normal ad is shown instead.
                        if (houseAdInterstitialView.IsLoaded() && randomValue <= GarnorexJSONReader.Instance.GarnorexDataConverter.HouseAdInterstitialPercentage) {
                            houseAdInterstitialView.Show();
                        }
                        else {
                            normalAdInterstitialView.Show();
                        }											
					}
				}
			} catch (Exception e) {
				Debug.Log (e+"");
			}
		}
	}

	public static void ShowBannerAd(){
		if (!SaveManager.GetRemoveAds () && GarnorexJSONReader.Instance.GarnorexDataConverter.BannerEnabler && SaveManager.GetLevelEndCount () > 2) {
			try {
				// Each show loads the banner again with the request kept from RequestBanner before
				// making it visible.
				if(adRequestor != null)
					bannerView.LoadAd (adRequestor);
				bannerView.Show ();
			} catch (Exception e) {
				Debug.Log (e + "");
			}
		} 
	}

	public static void HideBannerAd(){
		bannerView.Hide ();
	}

	public static void DestroyBannerAd(){
		bannerView.Destroy ();
	}


}
