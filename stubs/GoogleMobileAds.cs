// Stand-in for the Google Mobile Ads service (GoogleMobileAds.Api). Ads are a service that is
// not rebuilt: a request never fills (it raises OnAdFailedToLoad), nothing is ever loaded, and
// Show does nothing. The banner's height comes from its AdSize, as the real service reports it.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public class AdSize
    {
        internal readonly int width, height;
        AdSize(int width, int height) { this.width = width; this.height = height; }
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public static readonly AdSize IABBanner = new AdSize(468, 60);
        public static readonly AdSize Leaderboard = new AdSize(728, 90);
        public static readonly AdSize SmartBanner = new AdSize(0, 50);
    }

    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// The device id is ignored and the built request carries nothing.
            /// </summary>
            public Builder AddTestDevice(string deviceId) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class Reward : EventArgs { }

    static class NoFill
    {
        internal static AdFailedToLoadEventArgs Args => new AdFailedToLoadEventArgs();
    }

    public class BannerView
    {
        readonly AdSize size;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { size = adSize; }

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Every request fails at once, raising OnAdFailedToLoad inside this call. The real service
        /// loads over the network and reports later.
        /// </summary>
        public void LoadAd(AdRequest request) => OnAdFailedToLoad?.Invoke(this, NoFill.Args);
        public void Show() { }
        public void Hide() { }
        public void Destroy() { }
        public float GetHeightInPixels() => size.height * UnityEngine.Screen.dpi / 160f;
    }

    public class InterstitialAd
    {
        public InterstitialAd(string adUnitId) { }

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request) => OnAdFailedToLoad?.Invoke(this, NoFill.Args);
        /// <summary>
        /// This is always false, since no ad ever loads here.
        /// </summary>
        public bool IsLoaded() => false;
        public void Show() { }
        public void Destroy() { }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => OnAdFailedToLoad?.Invoke(this, NoFill.Args);
        public bool IsLoaded() => false;
        public void Show() { }
    }
}
