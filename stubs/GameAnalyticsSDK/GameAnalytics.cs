// Stand-in for the GameAnalytics service (not a rebuild): only the calls the game's wrapper makes.
// Each call is kept in GameAnalytics.Events (call name and arguments) so tests can see them.
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType { Source = 1, Sink = 2 }

    public static class GameAnalytics
    {
        public static readonly List<(string Call, object[] Args)> Events = new List<(string Call, object[] Args)>();

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            Events.Add(("NewBusinessEvent", new object[] { currency, amount, itemType, itemId, cartType }));
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Events.Add(("NewResourceEvent", new object[] { flowType, currency, amount, itemType, itemId }));
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Events.Add(("NewDesignEvent", new object[] { eventName, eventValue }));
        }
    }
}
