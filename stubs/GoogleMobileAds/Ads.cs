// Stand-in for the Google Mobile Ads plug-in (not a rebuild): an ad service where every load
// succeeds; shown interstitials are recorded and close at once, the banner keeps a visible flag.
// An interstitial object serves one ad: once shown it loads no more, so a new one is made for the next.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class BannerView
    {
        // The game has one banner: whether it is on screen.
        public static bool Visible;
        bool loaded;

        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) { loaded = true; }
        public void Show() { Visible = loaded; }
        public void Hide() { Visible = false; }
        public void Destroy() { Visible = loaded = false; }
    }

    public class InterstitialAd
    {
        // Ad unit ids of the interstitials shown, in order.
        public static readonly List<string> Shown = new List<string>();
        public event EventHandler<EventArgs> OnAdClosed;
        readonly string adUnitId;
        bool loaded, used;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public bool IsLoaded() { return loaded; }
        public void LoadAd(AdRequest request) { loaded = !used; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false; used = true;
            Shown.Add(adUnitId);
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd { }
}
