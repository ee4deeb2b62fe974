/*
 * Sends each GarnorexAnalytics call to Firebase as a LogEvent with named parameters. Purchases,
 * earnings and spends use Firebase's standard e-commerce and virtual-currency events. Custom
 * events use the category, with spaces replaced, as the event name. "game_mode" and "vehicle_name"
 * are custom parameter keys.
 */
using Firebase.Analytics;

/// <summary>
/// Forwards the events logged through GarnorexAnalytics to Firebase Analytics.
/// </summary>
public class GarnorexFirebaseAnalytics : GarnorexAnalyticsForwarder
{
    protected override void LogInAppPurchase(string itemCategory, string itemName, string transactionId, string currencyName, string purchaseDate, string purchaseState, float value, string receipt)
    {
        // The purchase date, state and receipt are not sent.
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEcommercePurchase,
            new Parameter(FirebaseAnalytics.ParameterItemCategory, itemCategory),
            new Parameter(FirebaseAnalytics.ParameterItemName, itemName),
            new Parameter(FirebaseAnalytics.ParameterTransactionId, transactionId),
            new Parameter(FirebaseAnalytics.ParameterCurrency, currencyName),
            new Parameter(FirebaseAnalytics.ParameterValue, value));
    }

    /// <summary>
    /// For example, the category "Daily Bonus" is logged as the event "Daily_Bonus". Other
    /// characters pass unchanged.
    /// </summary>
    protected override void LogCustomEvent(string itemCategory, string itemName, float value)
    {
        // Firebase event names take no spaces.
        FirebaseAnalytics.LogEvent(itemCategory.Replace(' ', '_'),
            new Parameter(FirebaseAnalytics.ParameterItemName, itemName),
            new Parameter(FirebaseAnalytics.ParameterValue, value));
    }

    protected override void LogEarnVirtualCurrency(string itemCategory, string itemName, string virtualCurrencyName, float value)
    {
        // Plain coin earnings use the same standard event as level earnings, but without a level
        // name.
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEarnVirtualCurrency,
            new Parameter(FirebaseAnalytics.ParameterItemCategory, itemCategory),
            new Parameter(FirebaseAnalytics.ParameterItemName, itemName),
            new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, virtualCurrencyName),
            new Parameter(FirebaseAnalytics.ParameterValue, value));
    }

    protected override void LogEarnVirtualCurrencyFromLevel(string itemCategory, string itemName, string gameMode, string vehicleName, string virtualCurrencyName, float value)
    {
        // The item name is logged as the level name. The game mode and vehicle go under custom
        // keys.
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEarnVirtualCurrency,
            new Parameter(FirebaseAnalytics.ParameterItemCategory, itemCategory),
            new Parameter(FirebaseAnalytics.ParameterLevelName, itemName),
            new Parameter("game_mode", gameMode),
            new Parameter("vehicle_name", vehicleName),
            new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, virtualCurrencyName),
            new Parameter(FirebaseAnalytics.ParameterValue, value));
    }

    protected override void LogSpendVirtualCurrency(string itemCategory, string itemName, string vehicleName, string virtualCurrencyName, float value)
    {
        // Spends carry the vehicle under the custom key used for level earnings.
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSpendVirtualCurrency,
            new Parameter(FirebaseAnalytics.ParameterItemCategory, itemCategory),
            new Parameter(FirebaseAnalytics.ParameterItemName, itemName),
            new Parameter("vehicle_name", vehicleName),
            new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, virtualCurrencyName),
            new Parameter(FirebaseAnalytics.ParameterValue, value));
    }
}
