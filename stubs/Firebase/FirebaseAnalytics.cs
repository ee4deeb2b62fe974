// Stand-in for the Firebase Analytics service (not a rebuild): only the calls the game's wrapper
// makes. Logged events are kept in FirebaseAnalytics.Events so tests can see them.
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name;
        public readonly object Value;

        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, double parameterValue) { Name = parameterName; Value = parameterValue; }
    }

    public static class FirebaseAnalytics
    {
        public const string EventEarnVirtualCurrency = "earn_virtual_currency";
        public const string EventSpendVirtualCurrency = "spend_virtual_currency";
        public const string EventEcommercePurchase = "ecommerce_purchase";
        public const string ParameterCurrency = "currency";
        public const string ParameterItemCategory = "item_category";
        public const string ParameterItemName = "item_name";
        public const string ParameterLevelName = "level_name";
        public const string ParameterTransactionId = "transaction_id";
        public const string ParameterValue = "value";
        public const string ParameterVirtualCurrencyName = "virtual_currency_name";

        public static readonly List<(string Name, Parameter[] Parameters)> Events = new List<(string Name, Parameter[] Parameters)>();

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            // Event names are not checked here, unlike Firebase, which rejects names that break
            // its naming rules; the parameter array is stored as passed.
            Events.Add((name, parameters));
        }
    }
}
