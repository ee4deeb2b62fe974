/*
 * Turns each GarnorexAnalytics call into a Facebook app event. Standard Facebook event and
 * parameter names are used where one fits, and "EarnedCredits" is used for coin earnings. Most
 * events start from the shared three-key dictionary built by Parameters, and some add keys of
 * their own. Init must have subscribed the forwarder first.
 */
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Forwards the events logged through GarnorexAnalytics to Facebook app events.
/// </summary>
public class GarnorexFacebookAnalytics : GarnorexAnalyticsForwarder
{
    protected override void LogInAppPurchase(string itemCategory, string itemName, string transactionId, string currencyName, string purchaseDate, string purchaseState, float value, string receipt)
    {
        // Only the category, name, currency and amount are sent. The transaction id, date, state
        // and receipt are dropped.
        FB.LogAppEvent(AppEventName.Purchased, value, Parameters(itemCategory, itemName, currencyName));
    }

    protected override void LogCustomEvent(string itemCategory, string itemName, float value)
    {
        // The category becomes the event name itself, with the item name as its description.
        FB.LogAppEvent(itemCategory, value, new Dictionary<string, object> { { AppEventParameterName.Description, itemName } });
    }

    protected override void LogEarnVirtualCurrency(string itemCategory, string itemName, string virtualCurrencyName, float value)
    {
        FB.LogAppEvent("EarnedCredits", value, Parameters(itemCategory, itemName, virtualCurrencyName));
    }

    protected override void LogEarnVirtualCurrencyFromLevel(string itemCategory, string itemName, string gameMode, string vehicleName, string virtualCurrencyName, float value)
    {
        // Here the vehicle fills the content id slot. The level name goes under Level and the game
        // mode under Description.
        Dictionary<string, object> parameters = Parameters(itemCategory, vehicleName, virtualCurrencyName);
        parameters.Add(AppEventParameterName.Level, itemName);
        parameters.Add(AppEventParameterName.Description, gameMode);
        FB.LogAppEvent("EarnedCredits", value, parameters);
    }

    protected override void LogSpendVirtualCurrency(string itemCategory, string itemName, string vehicleName, string virtualCurrencyName, float value)
    {
        // The vehicle goes under Description.
        Dictionary<string, object> parameters = Parameters(itemCategory, itemName, virtualCurrencyName);
        parameters.Add(AppEventParameterName.Description, vehicleName);
        FB.LogAppEvent(AppEventName.SpentCredits, value, parameters);
    }

    /// <summary>
    /// Keys shared by most events. Callers only add keys that are not among these three, since
    /// Dictionary.Add throws on a duplicate key.
    /// </summary>
    private static Dictionary<string, object> Parameters(string contentType, string contentId, string currency)
    {
        return new Dictionary<string, object>
        {
            { AppEventParameterName.ContentType, contentType },
            { AppEventParameterName.ContentID, contentId },
            { AppEventParameterName.Currency, currency }
        };
    }
}
