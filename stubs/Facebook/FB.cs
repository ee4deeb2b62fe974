// Stand-in for the Facebook SDK for Unity (not a rebuild): Init always succeeds; app activations
// and logged app events are kept in FB.LoggedEvents.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public static class AppEventName
    {
        public const string ActivatedApp = "fb_mobile_activate_app";
        public const string Purchased = "fb_mobile_purchase";
        public const string SpentCredits = "fb_mobile_spent_credits";
    }

    public static class AppEventParameterName
    {
        public const string Description = "fb_description";
        public const string ContentType = "fb_content_type";
        public const string ContentID = "fb_content_id";
        public const string Currency = "fb_currency";
        public const string Level = "fb_level";
    }

    public class AppEvent
    {
        public string Name;
        public float? ValueToSum;
        public Dictionary<string, object> Parameters;
    }

    public static class FB
    {
        public static readonly List<AppEvent> LoggedEvents = new List<AppEvent>();
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        // Like the SDK, an activation is logged as the activate-app event.
        public static void ActivateApp() { LogAppEvent(AppEventName.ActivatedApp); }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            // Nothing is sent; the caller's own parameters dictionary is stored, so later changes
            // to it show in LoggedEvents.
            LoggedEvents.Add(new AppEvent { Name = logEvent, ValueToSum = valueToSum, Parameters = parameters });
        }
    }
}
