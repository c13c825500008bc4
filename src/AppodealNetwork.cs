using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using ru.melvanor.change_dispathcher;
using SimpleJSON;
using System;
using UnityEngine;

public class AppodealNetwork : IAdNetwork, IRewardedVideoAdListener, IInterstitialAdListener, IBannerAdListener
{
    private const string DEFAULT = "default";
    private const string ANDROID = "ANDROID";
    private const string IOS = "IOS";
    private const string UNKNOWN = "unexpected_platform";

    private string platformKey;

    public Action<string, string> OnError { get; set; } = (a, s) => { };
    
    private string appKey;
    private bool isLogSend = true;
    private bool setShowBaner = false;
    private bool isShowBanner = false;

    private bool isInit;

    public AdNetworkType getType()
    {
        return AdNetworkType.APPODEAL;
    }

    /**
     * Initialize parameters.
     */
    public void Init(JSONNode paramsJson)
    {
        #if UNITY_ANDROID
            platformKey = ANDROID;
        #else
            platformKey = IOS;
        #endif
        try
        {
            appKey = (string)paramsJson["appKey"][platformKey];
            InternalLog("Appodeal: "+ platformKey);
        } catch (Exception e) {
            InternalLog("Appodeal JSON parse error " + e.Message);
        }

        PolicyVariable.Instance.React.OnChange += OnPolicy;
    }

    ~AppodealNetwork()
    {
        PolicyVariable.Instance.React.OnChange -= OnPolicy;
    }

    private void OnPolicy(bool acceptedPolicy)
    {
        if (acceptedPolicy && !isInit)
        {
            isInit = true;

            Appodeal.setLogLevel(Appodeal.LogLevel.Verbose);
            Appodeal.setAutoCache(Appodeal.BANNER_BOTTOM | Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO, false);
            Appodeal.setRewardedVideoCallbacks(this);
            Appodeal.setInterstitialCallbacks(this);
            Appodeal.setBannerCallbacks(this);
            Appodeal.disableNetwork("yandex");
            Appodeal.disableNetwork("facebook");
            Appodeal.initialize(appKey, Appodeal.BANNER_BOTTOM | Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO, true);

            InternalLog(getType().value + ".Init");
        }
    }

    private void InternalLog(string value)
    {
        if (isLogSend)
        {
            Debug.Log(value);
        }
    }

    //=====================BANNER====================================


    public void RequestAndShowBanner(string title = null)
    {
        if (!PolicyVariable.Instance.Value)
            return;

        if (isShowBanner)
            return;

        if (!Appodeal.isLoaded(Appodeal.BANNER_BOTTOM) && !Appodeal.isPrecache(Appodeal.BANNER_BOTTOM))
        {
            setShowBaner = true;
            InternalLog(getType().value + ".Baner.Request.Cache");
            Appodeal.cache(Appodeal.BANNER_BOTTOM);
            return;
        }

        InternalLog(getType().value + ".Baner.Request.Show");
        Appodeal.show(Appodeal.BANNER_BOTTOM);
    }


    public void ShowBanner(string title = null)
    {
        if (!PolicyVariable.Instance.Value)
            return;

        if (isShowBanner)
            return;

        if (Appodeal.isLoaded(Appodeal.BANNER_BOTTOM))
        {
            InternalLog(getType().value + ".Baner.Show");
            Appodeal.show(Appodeal.BANNER_BOTTOM);
        }
    }

    public void HideBanner(string title = null)
    {
        Appodeal.hide(Appodeal.BANNER_BOTTOM);
        isShowBanner = false;
    }

    // ==========================Rewarded================================
    public void RequestRewardedVideo(string title = null)
    {
        if (PolicyVariable.Instance.Value)
            if (!Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
            {
                if (!Appodeal.isPrecache(Appodeal.REWARDED_VIDEO))
                {
                    Appodeal.cache(Appodeal.REWARDED_VIDEO);
                }
            }
    }

    public bool ShowRewardedVideo()
    {
        bool success = false;
        if (PolicyVariable.Instance.Value)
            if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
            {
                success = Appodeal.show(Appodeal.REWARDED_VIDEO);
            }
        return success;
    }

    //_______________________________Interstitial______________________________
    public ChangeDispatcher<AdChange> dispatcher = new ChangeDispatcher<AdChange>();

    public void RequestInterstitial(string title = null)
    {
        if (PolicyVariable.Instance.Value)
            if (!Appodeal.isLoaded(Appodeal.INTERSTITIAL))
            {
                if (!Appodeal.isPrecache(Appodeal.INTERSTITIAL))
                {
                    Appodeal.cache(Appodeal.INTERSTITIAL);
                }
            }
    }

    public bool ShowInterstitial(string title = null)
    {
        bool success = false;
        if (PolicyVariable.Instance.Value)
            if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
            {
                success = Appodeal.show(Appodeal.INTERSTITIAL);
            }

        return success;
    }


    public void onRewardedVideoLoaded(bool precache)
    {
        InternalLog(getType().value + "." + AdType.REWARDED.value + ".Loaded");
    }

    public void onRewardedVideoFailedToLoad()
    {
        InternalLog(getType().value + "." + AdType.REWARDED.value + ".FailedToLoad");
        sendChange(AdType.REWARDED, "", AdChangeType.ERROR);
        OnError("RewardBasedVideoFailedToLoad", getType().value);
    }

    public void onRewardedVideoShown()
    {
        InternalLog(string.Format("{0}.{1}.{2}", getType().value, AdType.REWARDED.value, AdChangeType.SHOW));
        sendChange(AdType.REWARDED, "", AdChangeType.SHOW);
    }

    public void onRewardedVideoFinished(double amount, string name)
    {
        InternalLog(string.Format("{0}.{1}.{2}", getType().value, AdType.REWARDED.value, AdChangeType.REWARD));
        sendChange(AdType.REWARDED, "", AdChangeType.REWARD);
    }

    public void onRewardedVideoClosed(bool finished)
    {
        InternalLog(string.Format("{0}.{1}.{2}", getType().value, AdType.REWARDED.value, AdChangeType.CLOSE));
        sendChange(AdType.REWARDED, "", AdChangeType.CLOSE);
    }

    public void onRewardedVideoExpired()
    {
        InternalLog(getType().value + "." + AdType.REWARDED.value + ".Expired");
    }


    //_____________________________

    public void onInterstitialLoaded(bool isPrecache)
    {
        InternalLog(getType().value + "." + AdType.INTERSTITIAL.value + ".Loaded");
    }

    public void onInterstitialFailedToLoad()
    {
        InternalLog(string.Format("{0}.{1}.{2}", getType().value, AdType.INTERSTITIAL.value, AdChangeType.ERROR));
        sendChange(AdType.INTERSTITIAL, "", AdChangeType.ERROR);
        OnError("InterstitialFailedToLoad", getType().value);
    }

    public void onInterstitialShown()
    {
        InternalLog(string.Format("{0}.{1}.{2}", getType().value, AdType.INTERSTITIAL.value, AdChangeType.SHOW));
        sendChange(AdType.INTERSTITIAL, "", AdChangeType.SHOW);
    }

    public void onInterstitialClosed()
    {
        InternalLog(string.Format("{0}.{1}.{2}", getType().value, AdType.INTERSTITIAL.value, AdChangeType.CLOSE));
        sendChange(AdType.INTERSTITIAL, "", AdChangeType.CLOSE);
    }

    public void onInterstitialClicked()
    {
        InternalLog(string.Format("{0}.{1}.{2}", getType().value, AdType.INTERSTITIAL.value, AdChangeType.CLICK));
        sendChange(AdType.INTERSTITIAL, "", AdChangeType.CLICK);
    }

    public void onInterstitialExpired()
    {
        InternalLog(getType().value + "." + AdType.INTERSTITIAL.value + ".Expired");
    }

    public void onBannerLoaded(bool isPrecache)
    {
        InternalLog(string.Format("{0}.{1}.Loaded.IsPrecached.{2}", getType().value, AdType.BANNER.value, isPrecache));
        if (setShowBaner)
        {
            setShowBaner = false;
            ShowBanner();
        }
    }

    public void onBannerFailedToLoad()
    {
        InternalLog(getType().value + "." + AdType.BANNER.value + "." + AdChangeType.ERROR.value);
        sendChange(AdType.BANNER, "", AdChangeType.ERROR);
        setShowBaner = false;
        OnError("BanerFailedToLoad", getType().value);
    }

    public void onBannerShown()
    {
        InternalLog(getType().value + "." + AdType.BANNER.value + "." + AdChangeType.SHOW.value);
        sendChange(AdType.BANNER, "", AdChangeType.SHOW);
        setShowBaner = false;
        isShowBanner = true;
    }

    public void onBannerClicked()
    {
        InternalLog(getType().value + "." + AdType.BANNER.value + "." + AdChangeType.CLICK.value);
        sendChange(AdType.BANNER, "", AdChangeType.CLICK);
    }

    public void onBannerExpired()
    {
        InternalLog(getType().value + ".Expired");
    }

    //________________________________________________________________________

    private void sendChange(AdType adType, string adId, AdChangeType changeType)
    {
        var change = ChangeDispatcher<AdChange>.GetChange();
        change.adId = adId;
        change.adNetwork = getType();
        change.adType = adType;
        dispatcher.dispatchChange(change, changeType);
    }
}
