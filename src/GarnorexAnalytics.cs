/*
 * Scene-wide entry point for analytics. Awake publishes this component as the static Instance,
 * then creates three analytics wrapper objects and calls Init on each, in the order Facebook,
 * Firebase, Game. Purchase, custom-event and virtual-currency logging are exposed as public
 * delegate fields. These stay null until some code assigns handlers, and invoking a null delegate
 * throws.
 */
using UnityEngine;

public class GarnorexAnalytics : MonoBehaviour {
    #region Singleton
    /// <summary>
    /// Null until Awake runs; a second instance that wakes later overwrites it.
    /// </summary>
    private static GarnorexAnalytics instance;

    public static GarnorexAnalytics Instance {
        get { return instance; }
    }
    #endregion

    /// <summary>
    /// Both purchase delegate types take the same parameter list, so one handler method can be
    /// assigned to either.
    /// </summary>
    public delegate void LogInAppPurchaseIOSDelegate(string itemCategory, string itemName, string transactionId, string currencyName, string purchaseDate, string purchaseState, float value, string receipt);
    public LogInAppPurchaseIOSDelegate LogInAppPurchaseIOS;

    public delegate void LogInAppPurchaseAndroidDelegate(string itemCategory, string itemName, string transactionId, string currencyName, string purchaseDate, string purchaseState, float value, string receipt);
    public LogInAppPurchaseAndroidDelegate LogInAppPurchaseAndroid;

    public delegate void LogCustomEventDelegate(string itemCategory, string itemName, float value);
    public LogCustomEventDelegate LogCustomEvent;

    public delegate void LogEarnVirtualCurrencyDelegate(string itemCategory, string itemName, string virtualCurrencyName, float value);
    public LogEarnVirtualCurrencyDelegate LogEarnVirtualCurrency;

    public delegate void LogEarnVirtualCurrencyFromLevelDelegate(string itemCategory, string itemName, string gameMode, string vehicleName, string virtualCurrencyName, float value);
    public LogEarnVirtualCurrencyFromLevelDelegate LogEarnVirtualCurrencyFromLevel;

    public delegate void LogSpendVirtualCurrencyDelegate(string itemCategory, string itemName, string vehicleName, string virtualCurrencyName, float value);
    public LogSpendVirtualCurrencyDelegate LogSpendVirtualCurrency;

    private GarnorexFacebookAnalytics garnorexFacebookAnalytics;
    private GarnorexFirebaseAnalytics garnorexFirebaseAnalytics;
    private GarnorexGameAnalytics garnorexGameAnalytics;

    /// <summary>
    /// Each wrapper is constructed and initialized before the next one is created.
    /// </summary>
    void Awake() {
        instance = this;

        garnorexFacebookAnalytics = new GarnorexFacebookAnalytics();
        garnorexFacebookAnalytics.Init();

        garnorexFirebaseAnalytics = new GarnorexFirebaseAnalytics();
        garnorexFirebaseAnalytics.Init();

        garnorexGameAnalytics = new GarnorexGameAnalytics();
        garnorexGameAnalytics.Init();
    }
}
