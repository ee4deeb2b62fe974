/*
 * Sends each GarnorexAnalytics call to GameAnalytics. Purchases become business events with a
 * fixed "Store" cart type. Coin changes become resource events, with Source for earnings and Sink
 * for spends. Custom events become design events whose id joins the given strings with colons.
 */
using GameAnalyticsSDK;
using UnityEngine;

/// <summary>
/// Forwards the events logged through GarnorexAnalytics to GameAnalytics: purchases as business
/// events, coins as resource events, custom events as design events.
/// </summary>
public class GarnorexGameAnalytics : GarnorexAnalyticsForwarder
{
    /// <summary>
    /// For example, a value of 1.99 becomes RoundToInt(199.0) = 199.
    /// </summary>
    protected override void LogInAppPurchase(string itemCategory, string itemName, string transactionId, string currencyName, string purchaseDate, string purchaseState, float value, string receipt)
    {
        // Business amounts are in cents.
        GameAnalytics.NewBusinessEvent(currencyName, Mathf.RoundToInt(value * 100), itemCategory, itemName, "Store");
    }

    protected override void LogCustomEvent(string itemCategory, string itemName, float value)
    {
        // For example, category "Menu" and name "Play" give the id "Menu:Play".
        GameAnalytics.NewDesignEvent(itemCategory + ":" + itemName, value);
    }

    protected override void LogEarnVirtualCurrency(string itemCategory, string itemName, string virtualCurrencyName, float value)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, virtualCurrencyName, value, itemCategory, itemName);
    }

    protected override void LogEarnVirtualCurrencyFromLevel(string itemCategory, string itemName, string gameMode, string vehicleName, string virtualCurrencyName, float value)
    {
        // Level earnings log both a resource event and a design event. The second event records
        // the game mode and vehicle, which the resource event does not carry.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, virtualCurrencyName, value, itemCategory, itemName);
        GameAnalytics.NewDesignEvent(itemCategory + ":" + gameMode + ":" + vehicleName, value);
    }

    protected override void LogSpendVirtualCurrency(string itemCategory, string itemName, string vehicleName, string virtualCurrencyName, float value)
    {
        // The vehicle name is not sent for spends.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, virtualCurrencyName, value, itemCategory, itemName);
    }
}
