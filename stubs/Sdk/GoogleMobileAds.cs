// Stand-in for the Google Mobile Ads (AdMob) Unity SDK: the types and events AdMobNetwork uses.
// Loads and shows do nothing and no event is ever raised: the game routes every request to Appodeal.
using System;

#pragma warning disable CS0067 // the events are never raised

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void SetiOSAppPauseOnBackground(bool pause) { }

        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        private AdRequest() { }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();

        private AdSize() { }
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

        private string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        /// <summary>
        /// Always false, as LoadAd here only stores the unit id and never loads, so OnAdLoaded is
        /// never raised, where the real SDK raises it after a load succeeds.
        /// </summary>
        public bool IsLoaded()
        {
            return false;
        }

        public void Show() { }

        public string getUnitId()
        {
            return adUnitId;
        }

        // Drops the instance and its subscribers (tests run in one process).
        public static void Reset()
        {
            Instance = new RewardBasedVideoAd();
        }
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) { }

        public bool IsLoaded()
        {
            return false;
        }

        public void Show() { }

        public void Destroy() { }

        public string getAdUnitId()
        {
            return adUnitId;
        }
    }

    public class BannerView
    {
        private readonly string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Size and position are ignored and no banner is created, while the real BannerView makes
        /// a banner of that size at that position.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public bool IsLoaded => false;
        public bool IsHided { get; private set; }

        public void LoadAd(AdRequest request) { }

        public void Show()
        {
            IsHided = false;
        }

        public void Hide()
        {
            IsHided = true;
        }

        public string getAdUnitId()
        {
            return adUnitId;
        }
    }
}
