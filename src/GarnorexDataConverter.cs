/*
 * Holds remote settings values. Init fills in defaults and the saved JSON version.
 * ConvertDataToMeaningfulValues overwrites those fields from positional entries of a GarnorexData
 * and may save the new version. The constructor sets nothing, so until Init runs every field keeps
 * its C# default. Callers read the values through get-only properties.
 */
using System;
using UnityEngine;
 
 
public class GarnorexDataConverter {
 
    private int[] inAppRewards;
    private int normalInterstitialPercentage;
    private int timeAttackInterstitialPercentage;
    private int jsonVersion;
    private int colorID;
    private bool needToSaveTheData;
    private bool bannerEnabler;
    private bool removeAdsEnabler;
    private bool onlyForInAppPurchasers;
    private string discountCampaignMessage;
    private int houseAdInterstitialPercentage;

    public GarnorexDataConverter() {

    }

    public void Init() {
        // The version starts from the saved one, so GarnorexJSONReader can skip remote data it has
        // already applied.
        jsonVersion = SaveManager.GetJSONVersion();
        normalInterstitialPercentage = 92;
        timeAttackInterstitialPercentage = 70;
        houseAdInterstitialPercentage = 0;
        bannerEnabler = false;
        removeAdsEnabler = false;
    }

    public void ConvertDataToMeaningfulValues(GarnorexData receivedData) {
        try {
            // Positional mapping: FloatValues 0-3 give the rewards. IntegerValues 0 is the
            // version, 1 the color, 2 the normal %, 3 the time attack % and 4 the house %.
            // BoolValues 0-3 are save, banner, purchasers and remove ads, and StringValues 0 is
            // the message.
            inAppRewards = new int[4];
            for (int i = 0; i < inAppRewards.Length; i++) {
                // The cast truncates toward zero, so 2.9 becomes 2. With fewer than four entries
                // the index throws into the catch. In that case the new array keeps zeros from the
                // failed slot on, fields later in the method keep their old values, and nothing is
                // saved.
                inAppRewards[i] = (int)receivedData.FloatValues[i].GetValue();
            }
 
            normalInterstitialPercentage = receivedData.IntegerValues[2].GetValue();
            timeAttackInterstitialPercentage = receivedData.IntegerValues[3].GetValue();
            houseAdInterstitialPercentage = receivedData.IntegerValues[4].GetValue();
            jsonVersion = receivedData.IntegerValues[0].GetValue();
            colorID = receivedData.IntegerValues[1].GetValue();
 
            needToSaveTheData = receivedData.BoolValues[0].GetValue();
            bannerEnabler = receivedData.BoolValues[1].GetValue();
            onlyForInAppPurchasers = receivedData.BoolValues[2].GetValue();
            removeAdsEnabler = receivedData.BoolValues[3].GetValue();
            discountCampaignMessage = receivedData.StringValues[0].GetValue();
 
            // This runs only after every field assigned above has been set without an exception.
            SaveDataToPlayerPrefs();
        } catch  (Exception e) {
            Debug.LogError("JSON problem: " + e);
        }
    }

    /// <summary>
    /// Reads inAppRewards by index, so a successful conversion must have run before this is called.
    /// </summary>
    public void TestTheData() {
        Debug.Log("JSON Version: " + jsonVersion);
        Debug.Log("In App 0: " + inAppRewards[0]);
        Debug.Log("In App 1: " + inAppRewards[1]);
        Debug.Log("In App 2: " + inAppRewards[2]);
        Debug.Log("In App 3: " + inAppRewards[3]);
        Debug.Log("Normal Interstitial Percentage: " + normalInterstitialPercentage);
        Debug.Log("TimeAttack Interstitial Percentage: " + timeAttackInterstitialPercentage);
        Debug.Log("House Ads Interstitial Percentage: " + houseAdInterstitialPercentage);
        Debug.Log("Color ID: " + colorID);
        Debug.Log("Need for Save: " + needToSaveTheData);
        Debug.Log("Banner Enabler: " + bannerEnabler);
        Debug.Log("In App Purchaser Campaign: " + onlyForInAppPurchasers);
        Debug.Log("Remove Ads Enabler: " + removeAdsEnabler);
        Debug.Log("Discount Campaign Message: " + discountCampaignMessage);
    }

    private void SaveDataToPlayerPrefs() {
 
        // When the flag is false, the version is not saved. The next launch then loads the old
        // saved version, and the same remote data passes the reader's version check and is
        // converted again.
        if (needToSaveTheData) {
            SaveManager.SaveJSONVersion(jsonVersion);
        }
    }

    public int[] InAppRewards {
        get {
            return inAppRewards;
        }
    }

    public int NormalInterstitialPercentage {
        get {
            return normalInterstitialPercentage;
        }
    }

    public int TimeAttackInterstitialPercentage {
        get {
            return timeAttackInterstitialPercentage;
        }
    }

    public int JsonVersion {
        get {
            return jsonVersion;
        }
    }

    public int ColorID {
        get {
            return colorID;
        }
    }

    public bool NeedToSaveTheData {
        get {
            return needToSaveTheData;
        }
    }

    public bool BannerEnabler {
        get {
            return bannerEnabler;
        }
    }

    public bool RemoveAdsEnabler {
        get {
            return removeAdsEnabler;
        }
    }

    public bool OnlyForInAppPurchasers {
        get {
            return onlyForInAppPurchasers;
        }
    }

    public string DiscountCampaignMessage {
        get {
            return discountCampaignMessage;
        }
    }

    public int HouseAdInterstitialPercentage {
        get {
            return houseAdInterstitialPercentage;
        }
    }

}
