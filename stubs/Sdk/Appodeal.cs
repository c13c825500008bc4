// Stand-in for the Appodeal Unity SDK: initialize records the start; cache loads an ad of each type
// asked for and tells the listener; show plays a loaded ad to the end through the listener.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded(bool precache);
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(double amount, string name);
        void onRewardedVideoClosed(bool finished);
        void onRewardedVideoExpired();
    }

    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded(bool isPrecache);
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
        void onInterstitialExpired();
    }

    public interface IBannerAdListener
    {
        void onBannerLoaded(bool isPrecache);
        void onBannerFailedToLoad();
        void onBannerShown();
        void onBannerClicked();
        void onBannerExpired();
    }
}

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int REWARDED_VIDEO = 2;
        public const int BANNER_BOTTOM = 4;

        public enum LogLevel
        {
            Verbose
        }

        private static IRewardedVideoAdListener rewardedListener;
        private static IInterstitialAdListener interstitialListener;
        private static IBannerAdListener bannerListener;
        private static int loaded;

        public static bool IsInitialized { get; private set; }
        public static bool IsBannerShown { get; private set; }

        public static void setLogLevel(LogLevel logLevel) { }

        /// <summary>
        /// Autocaching is ignored: nothing loads until cache is called, while the real SDK with
        /// autocache on loads ads by itself after initialize and after each show.
        /// </summary>
        public static void setAutoCache(int adTypes, bool autoCache) { }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            rewardedListener = listener;
        }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener)
        {
            interstitialListener = listener;
        }

        public static void setBannerCallbacks(IBannerAdListener listener)
        {
            bannerListener = listener;
        }

        public static void disableNetwork(string network) { }

        public static void initialize(string appKey, int adTypes, bool consent)
        {
            IsInitialized = true;
            UnityEngine.Debug.Log("[Appodeal] initialize " + appKey + " adTypes=" + adTypes + " consent=" + consent);
        }

        public static bool isLoaded(int adType)
        {
            return (loaded & adType) != 0;
        }

        public static bool isPrecache(int adType)
        {
            // Always false here; the real SDK reports whether the loaded ad is a precache one.
            return false;
        }

        // Each ad counts as loaded before its listener hears of it, so the listener may show it at once.
        public static void cache(int adType)
        {
            // Loads at once and never reports a failure, so no FailedToLoad callback is made here;
            // the real SDK loads over the network and calls back later.
            if (!IsInitialized)
                return;
            if ((adType & BANNER_BOTTOM) != 0)
            {
                loaded |= BANNER_BOTTOM;
                bannerListener?.onBannerLoaded(false);
            }
            if ((adType & INTERSTITIAL) != 0)
            {
                loaded |= INTERSTITIAL;
                interstitialListener?.onInterstitialLoaded(false);
            }
            if ((adType & REWARDED_VIDEO) != 0)
            {
                loaded |= REWARDED_VIDEO;
                rewardedListener?.onRewardedVideoLoaded(false);
            }
        }

        // A played interstitial or rewarded video is unloaded before its callbacks, so one cached
        // again from them stays loaded.
        public static bool show(int adType)
        {
            if (!IsInitialized)
                return false;
            if ((adType & loaded & BANNER_BOTTOM) != 0)
            {
                IsBannerShown = true;
                UnityEngine.Debug.Log("[Appodeal] show banner");
                bannerListener?.onBannerShown();
                return true;
            }
            if ((adType & loaded & INTERSTITIAL) != 0)
            {
                loaded &= ~INTERSTITIAL;
                UnityEngine.Debug.Log("[Appodeal] show interstitial");
                interstitialListener?.onInterstitialShown();
                interstitialListener?.onInterstitialClosed();
                return true;
            }
            if ((adType & loaded & REWARDED_VIDEO) != 0)
            {
                loaded &= ~REWARDED_VIDEO;
                UnityEngine.Debug.Log("[Appodeal] show rewarded video");
                rewardedListener?.onRewardedVideoShown();
                // The amount and name are fixed here, while the real SDK passes the reward set up
                // for the app.
                rewardedListener?.onRewardedVideoFinished(1, "reward");
                rewardedListener?.onRewardedVideoClosed(true);
                return true;
            }
            return false;
        }

        public static void hide(int adType)
        {
            if ((adType & BANNER_BOTTOM) == 0)
                return;
            IsBannerShown = false;
            UnityEngine.Debug.Log("[Appodeal] hide banner");
        }

        public static void Reset()
        {
            rewardedListener = null;
            interstitialListener = null;
            bannerListener = null;
            loaded = 0;
            IsInitialized = false;
            IsBannerShown = false;
        }
    }
}
