/// <summary>
/// Forwards the events logged through GarnorexAnalytics to one analytics service.
/// </summary>
public abstract class GarnorexAnalyticsForwarder
{
    /// <summary>
    /// Subscribes this forwarder to six delegates on the shared GarnorexAnalytics. A second call
    /// subscribes again, so every event would then be forwarded twice. The iOS and Android purchase
    /// events both go to the same LogInAppPurchase.
    /// </summary>
    public void Init()
    {
        GarnorexAnalytics analytics = GarnorexAnalytics.Instance;
        analytics.LogInAppPurchaseIOS += LogInAppPurchase;
        analytics.LogInAppPurchaseAndroid += LogInAppPurchase;
        analytics.LogCustomEvent += LogCustomEvent;
        analytics.LogEarnVirtualCurrency += LogEarnVirtualCurrency;
        analytics.LogEarnVirtualCurrencyFromLevel += LogEarnVirtualCurrencyFromLevel;
        analytics.LogSpendVirtualCurrency += LogSpendVirtualCurrency;
    }

    /// <summary>
    /// Each subclass maps these calls to its own service; the parameters match the delegate
    /// signatures it subscribes to.
    /// </summary>
    protected abstract void LogInAppPurchase(string itemCategory, string itemName, string transactionId, string currencyName, string purchaseDate, string purchaseState, float value, string receipt);
    protected abstract void LogCustomEvent(string itemCategory, string itemName, float value);
    protected abstract void LogEarnVirtualCurrency(string itemCategory, string itemName, string virtualCurrencyName, float value);
    protected abstract void LogEarnVirtualCurrencyFromLevel(string itemCategory, string itemName, string gameMode, string vehicleName, string virtualCurrencyName, float value);
    protected abstract void LogSpendVirtualCurrency(string itemCategory, string itemName, string vehicleName, string virtualCurrencyName, float value);
}
