// Services from the first scene on: remote settings (J14), ads (J15), analytics and Facebook (J16), and their rules.
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;
using Firebase.Analytics;
using GameAnalyticsSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests that the game's remote settings, ads and analytics behave as their rules say. Serve starts
/// a one-file HTTP server on the loopback and points the static Proxy.Target at it, so the game's
/// web requests while booting inside that using block get the chosen JSON body. Settings reads the
/// converter singleton again on each use, so it refers to whatever Boot set up. Static recorders
/// such as InterstitialAd.Shown and FB.LoggedEvents are cleared before the step under test, so each
/// assertion sees only that step's entries.
/// </summary>
public class ServiceTests : GameTest
{
    /// <summary>
    /// Rewards is a path prefix that takes an item index, so Store is item 4's text and Rewards +
    /// "0/..." is item 0's coin value.
    /// </summary>
    const string Rewards = "MainCanvas/StoreMenu/ScrollRectPaid/ContentPanel/InAppItem", Store = Rewards + "4/ItemText";
    /// <summary>
    /// These are the unit ids the interstitial stub records in InterstitialAd.Shown, so a test can
    /// tell which kind of ad went out.
    /// </summary>
    const string NormalAd = "YOUR_INTERSTITIAL_AD_UNIT_ID", HouseAd = "YOUR_HOUSE_AD_UNIT_ID";
    static GarnorexDataConverter Settings { get { return GarnorexJSONReader.Instance.GarnorexDataConverter; } }

    [Fact]
    public void J14_RemoteSettingsAppliedAndVersionKept()
    {
        // Integer slots are version, colour, normal rate, time-attack rate and house rate; bool
        // slot 0 is the save flag and slot 1 is the banner switch.
        using (Serve(Json(new[] { 150000.9f, 300000, 600000, 1200000 }, new[] { 7, 2, 80, 60, 25 }, new[] { true, true, false, true })))
        {
            Boot();
            // Floats are truncated to ints, so 150000.9 becomes 150000.
            Assert.Equal(new[] { 150000, 300000, 600000, 1200000 }, Settings.InAppRewards);
            Assert.Equal((80, 60, 25, true), (Settings.NormalInterstitialPercentage, Settings.TimeAttackInterstitialPercentage, Settings.HouseAdInterstitialPercentage, Settings.BannerEnabler));
            Do("click MainCanvas/MainMenu/StoreButton", "wait 1.5");
            Assert.Equal("Remove ads", TextAt(Store));
            Assert.Equal("150,000", TextAt(Rewards + "0/ImageAndCoinText/TextAndCoinIcon/CoinValueText"));
            // Version 7 is kept because bool slot 0 is true.
            Assert.Equal(7, SaveManager.GetJSONVersion());
            // The saved version makes the next launch skip the same file: the defaults stay.
            Boot();
            Do("click MainCanvas/MainMenu/StoreButton", "wait 1.5");
            // The defaults are back (normal rate 92, no banner), so the store item text is not
            // set.
            Assert.Null(TextAt(Store));
            Assert.Equal((92, false), (Settings.NormalInterstitialPercentage, Settings.BannerEnabler));
        }
    }

    [Fact]
    public void J15_BannerOnPlayAndHouseInterstitialAfterACrash()
    {
        // Normal rate 200: a short run's (int)(200 * 0.55) = 110 and a long run's 200 both pass every roll (1-99).
        using (Serve(Json(new[] { 1f, 2, 3, 4 }, new[] { 3, 0, 200, 70, 100 }, new[] { false, true, false, false })))
        {
            Boot();
            // The row with two level ends in InterstitialPercentageAndBannerRule shows no ad, so
            // three are recorded first.
            for (int i = 0; i < 3; i++) SaveManager.IncreaseLevelEndCount();
            InterstitialAd.Shown.Clear();
            Do(Own);
            Do("click MainCanvas/GameModeMenu/GameModesToggleGroup/TwoWayToggle", "click MainCanvas/GameModeMenu/BottomMenu/PlayButton", "wait 2");
            // A true banner slot shows the banner once play starts.
            Assert.EndsWith("banner ad (showing)", Screen);
            // Holds the axes for 0.6 seconds and then centres the horizontal axis so the run can
            // end.
            Do("axis Vertical 1", "axis Horizontal -1", "wait 0.6", "axis Horizontal 0");
            const string results = "MainCanvas/RestartMenu/ScoreArea/ScoreField/ScoreText";
            string printed = "";
            // Polls in one-second waits, up to 60 of them, until the results score text appears,
            // and collects everything printed on the way.
            for (int i = 0; i < 60 && TextAt(results) == null; i++) printed += Do("wait 1");
            printed += Do("wait 1.5");
            Assert.NotNull(TextAt(results));
            // A house rate of 100 sends the one interstitial to the house unit.
            Assert.Equal(new[] { HouseAd }, InterstitialAd.Shown);
            // The house ad line is the only thing printed during the whole run.
            Assert.Equal("interstitial ad shown: " + HouseAd, printed);
        }
    }

    [Fact]
    public void J16_EventsReachTheThreeServicesAndActivationIsLogged()
    {
        // The recorders are static, so entries from earlier tests are cleared before the boot that
        // is checked.
        FB.LoggedEvents.Clear(); FirebaseAnalytics.Events.Clear(); GameAnalytics.Events.Clear();
        Boot();
        Assert.Contains(FB.LoggedEvents, e => e.Name == AppEventName.ActivatedApp);
        // Clearing again leaves only the bonus claim's events in the recorder.
        FB.LoggedEvents.Clear();
        Do("click MainCanvas/MainMenu/DailyBonusButton", "wait 1.5", "click MainCanvas/DailyBonusMenu/ScrollRect/ContentPanel/NewBonusses/Day2");
        AppEvent fb = Assert.Single(FB.LoggedEvents);
        Assert.Equal(("EarnedCredits", 2000f, "Daily Bonus"), (fb.Name, fb.ValueToSum.Value, (string)fb.Parameters[AppEventParameterName.ContentType]));
        var fa = Assert.Single(FirebaseAnalytics.Events);
        // Firebase gets the source at parameter 0 and the amount, as a double, at parameter 3.
        Assert.Equal((FirebaseAnalytics.EventEarnVirtualCurrency, "Daily Bonus", 2000.0), (fa.Name, (string)fa.Parameters[0].Value, (double)fa.Parameters[3].Value));
        var ga = Assert.Single(GameAnalytics.Events);
        // GameAnalytics gets flow type, currency, amount, item type and item id, in that order.
        Assert.Equal(new object[] { GAResourceFlowType.Source, "Coins", 2000f, "Daily Bonus", "Day00" }, ga.Args);
    }

    /// <summary>
    /// Rows: rate 99 with house 0 shows the normal ad and the banner. House 100 shows the house ad,
    /// and a false banner slot hides the banner. Rate 0 shows no ad. Two level ends show nothing at
    /// all, and removed ads show no ad and no banner.
    /// </summary>
    [Theory]
    [InlineData(false, 3, 99, 0, true, NormalAd, true)]
    [InlineData(false, 3, 99, 100, false, HouseAd, false)]
    [InlineData(false, 3, 0, 100, true, null, true)]
    [InlineData(false, 2, 99, 0, true, null, false)]
    [InlineData(true, 3, 99, 0, true, null, false)]
    public void InterstitialPercentageAndBannerRule(bool adsRemoved, int levelEnds, int percentage, int housePercentage, bool banner, string shown, bool bannerShown)
    {
        // This boots without a served file, so only the slots set below differ from a new
        // GarnorexData.
        GameHost.Boot(Prefs);
        ObscuredPrefs.SetBool("RemoveAds", adsRemoved);
        for (int i = 0; i < levelEnds; i++) SaveManager.IncreaseLevelEndCount();
        GarnorexData data = new GarnorexData();
        // Integer slot 4 is the house rate and bool slot 1 is the banner switch.
        data.IntegerValues[4].UnitValue = housePercentage;
        data.BoolValues[1].UnitValue = banner;
        Settings.ConvertDataToMeaningfulValues(data);
        InterstitialAd.Shown.Clear();
        // The rate is passed in directly, not read from the settings.
        GarnorexAds.ShowInterstitialAd(percentage);
        GarnorexAds.ShowInterstitialAd(percentage);   // a closed ad is replaced by a new one, so the next shows too
        GarnorexAds.ShowBannerAd();
        Assert.Equal(shown == null ? new string[0] : new[] { shown, shown }, InterstitialAd.Shown);
        Assert.Equal(bannerShown, BannerView.Visible);
    }

    [Fact]
    public void ConversionBySlotAndTooShortFileKeepsTheRest()
    {
        Engine.Reset(Prefs);
        GarnorexDataConverter c = new GarnorexDataConverter();
        // Init gives the defaults that the short file must leave in place.
        c.Init();
        // Only three integers: rewards and the normal rate (slot 2) change, the slots after it and the version don't.
        c.ConvertDataToMeaningfulValues(JsonUtility.FromJson<GarnorexData>(Json(new[] { 10.5f, 20, 30, 40 }, new[] { 9, 1, 50 }, new[] { true, true, true, true })));
        // 10.5 is truncated to 10.
        Assert.Equal(new[] { 10, 20, 30, 40 }, c.InAppRewards);
        // The bool slots stay false too, even though every bool in the file is true.
        Assert.Equal((50, 70, 0, 0, false, false), (c.NormalInterstitialPercentage, c.TimeAttackInterstitialPercentage, c.HouseAdInterstitialPercentage, c.JsonVersion, c.BannerEnabler, c.RemoveAdsEnabler));
        Assert.Equal(0, SaveManager.GetJSONVersion());
        // Without the save flag a full file applies but its version is not kept.
        c.ConvertDataToMeaningfulValues(JsonUtility.FromJson<GarnorexData>(Json(new[] { 1f, 2, 3, 4 }, new[] { 9, 1, 50, 40, 30 }, new[] { false, true, true, true })));
        // Slots trace as 40 to time attack, 30 to house, 9 to version, 1 to colour, and bool slots
        // 1 to 3 to true.
        Assert.Equal((40, 30, 9, 1, true, true, true), (c.TimeAttackInterstitialPercentage, c.HouseAdInterstitialPercentage, c.JsonVersion, c.ColorID, c.BannerEnabler, c.OnlyForInAppPurchasers, c.RemoveAdsEnabler));
        Assert.Equal("Sale", c.DiscountCampaignMessage);
        // Bool slot 0 is false, so version 9 is applied to the converter but not saved.
        Assert.Equal(0, SaveManager.GetJSONVersion());
    }

    [Theory]
    [InlineData("{\"IntegerValues\": [ {\"UnitValue\": 9}")]
    [InlineData("{\"IntegerValues\": []}")]
    [InlineData(null)]
    public void BadOrMissingFileKeepsTheDefaults(string body)
    {
        using (Serve(body))
        {
            Boot();
            // Truncated JSON, an empty integer list and a 404 all leave the init defaults and a
            // saved version of 0.
            Assert.Equal((92, 70, 0, false, false, 0), (Settings.NormalInterstitialPercentage, Settings.TimeAttackInterstitialPercentage,
                Settings.HouseAdInterstitialPercentage, Settings.BannerEnabler, Settings.RemoveAdsEnabler, SaveManager.GetJSONVersion()));
            // Null shows that the rewards were never assigned.
            Assert.Null(Settings.InAppRewards);
        }
    }

    // ---- the settings file and a one-file proxy on the loopback (null body: 404) ----

    static string Json(float[] floats, int[] ints, bool[] bools)
    {
        // Each value is wrapped as an object with a single UnitValue field, which is the shape
        // GarnorexData deserializes.
        Func<string, string> units = v => "{\"UnitValue\": " + v + "}";
        // The invariant culture keeps the decimal point a '.', and bools are written lowercase
        // because bool.ToString gives "True".
        return "{\"FloatValues\": [" + string.Join(",", floats.Select(f => units(f.ToString(CultureInfo.InvariantCulture))))
            + "], \"IntegerValues\": [" + string.Join(",", ints.Select(i => units(i.ToString())))
            + "], \"BoolValues\": [" + string.Join(",", bools.Select(b => units(b ? "true" : "false")))
            + "], \"StringValues\": [{\"UnitValue\": \"Sale\"}]}";
    }

    static IDisposable Serve(string body)
    {
        // Port 0 lets the system pick a free port, which is read back below.
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        // Each request gets the same answer, and the loop ends only when stopping the listener
        // makes the accept throw.
        Task.Run(async () =>
        {
            while (true)
            {
                using (TcpClient client = await server.AcceptTcpClientAsync())
                using (NetworkStream s = client.GetStream())
                {
                    byte[] buf = new byte[8192];
                    string request = "";
                    while (!request.Contains("\r\n\r\n")) request += Encoding.ASCII.GetString(buf, 0, await s.ReadAsync(buf, 0, buf.Length));
                    // A null body sends an empty 404 reply.
                    byte[] content = Encoding.UTF8.GetBytes(body ?? "");
                    byte[] head = Encoding.ASCII.GetBytes((body == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK")
                        + "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
                    await s.WriteAsync(head.Concat(content).ToArray());
                }
            }
        });
        // Requests for any address now go to this server as their proxy.
        Proxy.Target = new Uri("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
        // Disposing clears the target before stopping the listener, so later requests go back to
        // the standard proxy.
        return new Stop(() => { Proxy.Target = null; server.Stop(); });
    }

    /// <summary>
    /// Runs the given action when disposed, so Serve can be used in a using block.
    /// </summary>
    sealed class Stop : IDisposable
    {
        readonly Action action;
        public Stop(Action action) { this.action = action; }
        public void Dispose() { action(); }
    }

    // WWW's shared HttpClient reads HttpClient.DefaultProxy once, at its first request, whichever test
    // makes it; so this proxy is put in before any test and hands on to the standard one unless a test serves.
    internal sealed class Proxy : IWebProxy
    {
        /// <summary>
        /// While this is null the proxy only passes calls on to the standard one.
        /// </summary>
        public static Uri Target;
        /// <summary>
        /// This is captured at construction, which happens in Install before DefaultProxy is
        /// replaced, so it holds the original proxy.
        /// </summary>
        readonly IWebProxy standard = HttpClient.DefaultProxy;
        public ICredentials Credentials { get; set; }
        public Uri GetProxy(Uri destination) { return Target ?? standard.GetProxy(destination); }
        /// <summary>
        /// No host is bypassed while a test serves, so every request reaches the local server.
        /// </summary>
        public bool IsBypassed(Uri host) { return Target == null && standard.IsBypassed(host); }

        /// <summary>
        /// Runs once when the test assembly loads, before any test code makes a request.
        /// </summary>
        [ModuleInitializer]
        internal static void Install() { HttpClient.DefaultProxy = new Proxy(); }
    }
}
