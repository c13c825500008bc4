using GoogleMobileAds.Api;
using ru.melvanor.change_dispathcher;
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdMobNetwork : IAdNetwork
{
    private const string DEFAULT = "default";
    private const string ANDROID = "ANDROID";
    private const string IOS = "IOS";
    private const string UNKNOWN = "unexpected_platform";

    private string platformKey;

    private Dictionary<AdType, Dictionary<string, string>> adTitlesByType = new Dictionary<AdType, Dictionary<string, string>>();
    private Dictionary<AdType, string> defaultAdByType = new Dictionary<AdType, string>();

    public Action<string, string> OnError { get; set; } = (a, s) => { };


    private string appId;

    // Доступ к реварду
    private RewardBasedVideoAd rewardBasedVideo;

    private bool isRewardedReloadAfterClose = false;       // Переподгрузка реварда после открытия и закрытия
    private bool isinterReloadAfterClose = false;          // Переподгрузка интера после открытия и закрытия

    // Пишем логи в консоль
    public bool isLogSend = false;

    private Dictionary<string, InterstitialAd> interstitialAdById = new Dictionary<string, InterstitialAd>() { };
    
    private AdRequest _adRequest;

    public AdNetworkType getType()
    {
        return AdNetworkType.ADMOB; 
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
            this.appId = (string)paramsJson["appId"][platformKey];
            
            var placementsJson = paramsJson["placements"];
            CollectAdId(placementsJson,AdType.BANNER);
            CollectAdId(placementsJson,AdType.INTERSTITIAL);
            CollectAdId(placementsJson,AdType.REWARDED);
        }
        catch (Exception e)
        {
            InternalLog("AdMobNetwork JSON parse error " + e.Message);
        }

        MobileAds.SetiOSAppPauseOnBackground(true);
        MobileAds.Initialize(appId);

        //Создаем событие реварда(RewardedVideo)
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
    }

    private void InternalLog(string value)
    {
        if (isLogSend)
        {
            Debug.Log(value);
        }
    }



    private void CollectAdId(JSONNode placementsJson,AdType adType)
    {
        var titleToId = new Dictionary<string, string>();
        adTitlesByType.Add(adType, titleToId);
     
        var adById = placementsJson[adType.value];
        foreach (KeyValuePair<string, JSONNode> adPair in adById)
        {
            var json = adPair.Value;
            titleToId.Add(adPair.Key,(string)json[platformKey]);
            if (!defaultAdByType.ContainsKey(adType))
            {
                defaultAdByType.Add(adType,(string)json[platformKey]);
            }
        }
    }

    private string GetAdId(AdType type, string title = null)
    {
        if (title != null && adTitlesByType.ContainsKey(type))
        {
            var titleToId = adTitlesByType[type];
            if (titleToId.ContainsKey(title))
            {
                return titleToId[title];
            }
        }
        return defaultAdByType.ContainsKey(type) ? defaultAdByType[type] : null;
    }

    private void sendChange(AdType adType, string adId, AdChangeType changeType)
    {
        var change = ChangeDispatcher<AdChange>.GetChange();
        change.adId = adId;
        change.adNetwork = getType();
        change.adType = adType;
        dispatcher.dispatchChange(change, changeType);
    }

    //_______________________________Interstitial______________________________
    public ChangeDispatcher<AdChange> dispatcher = new ChangeDispatcher<AdChange>();

    public void RequestInterstitial(string title = null)
    {
        var adId = GetAdId(AdType.INTERSTITIAL, title);
        if (adId == null)
        {
            return;
        }
        if (interstitialAdById.ContainsKey(adId))
        {
            return;
        }

        var interstitialAd = new InterstitialAd(adId);
        interstitialAdById.Add(adId, interstitialAd);
        
        InternalLog("RequestInterstitial " + adId);

        AdRequest request = GetRequest();

        interstitialAd.OnAdLoaded += OnInterstitialLoaded;
        interstitialAd.OnAdFailedToLoad += OnInterstitialFailedToLoad;
        interstitialAd.OnAdOpening += OnInterstitialOpened;
        interstitialAd.OnAdClosed += OnInterstitialClosed;
        interstitialAd.OnAdLeavingApplication += OnInterstitialLeavingApplication;

        interstitialAd.LoadAd(request);
    }

    private AdRequest GetRequest()
    {
        if (_adRequest == null)
        {
            AdRequest.Builder builder = new AdRequest.Builder();
            _adRequest = builder.Build();
        }

        return _adRequest;
    }


    public bool ShowInterstitial(string title = null)
    {
        var adUnitId = GetAdId(AdType.INTERSTITIAL, title);
        if (adUnitId == null)
        {
            InternalLog("ShowInterstitial :adUnitId == null");
            return false;
        }

        if (interstitialAdById.ContainsKey(adUnitId))
        {
            var interstitialAd = interstitialAdById[adUnitId];
            if (interstitialAd.IsLoaded())
            {
                InternalLog("ShowInterstitial : Show");
                interstitialAd.Show();
                return true;
            }
            else
            {
                InternalLog("ShowInterstitial : ad not loaded  " + adUnitId);
            }          
        }
        else
        {
            InternalLog("ShowInterstitial : ad not requested  " + adUnitId);
        }
        return false;
    }

    private void RemoveCurrentInterstitial(InterstitialAd interstitial)
    {
        InternalLog("removeCurrentInterstitial : " + interstitial.getAdUnitId());
        interstitialAdById.Remove(interstitial.getAdUnitId());
        interstitial.Destroy();
    }

    private String getInterstitialId(InterstitialAd interstitial)
    {
        foreach (var kvp in interstitialAdById)
        {
            if (kvp.Value == interstitial)
            {
                return kvp.Key;
            }
        }
        return string.Empty;
    }

    /// ======================Interstitial===================

    private void OnInterstitialLoaded(object sender, EventArgs args)
    {
        InternalLog("AdmobNetwork.OnInterstitialLoaded");
    }

    private void OnInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        InternalLog("AdmobNetwork.OnInterstitialFailedToLoad" + args.Message);
        var interstitial = (InterstitialAd)sender;
        RemoveCurrentInterstitial(interstitial);
        sendChange(AdType.INTERSTITIAL, interstitial.getAdUnitId(), AdChangeType.ERROR);
        OnError("InterstitialFailedToLoad", getType().value);
    }

    private void OnInterstitialOpened(object sender, EventArgs args)
    {
        InternalLog("AdmobNetwork.OnInterstitialOpened");
        var interstitial = (InterstitialAd)sender;
        sendChange(AdType.INTERSTITIAL, interstitial.getAdUnitId(), AdChangeType.SHOW);
    }

    private void OnInterstitialClosed(object sender, EventArgs args)
    {
        InternalLog("AdmobNetwork.OnInterstitialClosed");

        var interstitial = (InterstitialAd)sender;
        RemoveCurrentInterstitial(interstitial);
        sendChange(AdType.INTERSTITIAL, interstitial.getAdUnitId(), AdChangeType.CLOSE);
    }

    private void OnInterstitialLeavingApplication(object sender, EventArgs args)
    {
        InternalLog("AdmobNetwork.OnInterstitialLeavingApplication");
        var interstitial = (InterstitialAd)sender;
        RemoveCurrentInterstitial(interstitial);
        sendChange(AdType.INTERSTITIAL, interstitial.getAdUnitId(), AdChangeType.CLICK);
    }


    // ==========================Rewarded================================
    public void RequestRewardedVideo(string title = null)
    {
        var adUnitId = GetAdId(AdType.REWARDED, title);
        if (adUnitId == null)
        {
            return;
        }
        InternalLog("AdmobNetwork.RequestRewardedVideo " + adUnitId);

        AdRequest request = GetRequest();
        rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public bool ShowRewardedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
            return true;
        }
        return false;
    }

    private void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        InternalLog("AdmobNetwork.HandleRewardBasedVideoLoaded");
    }

    private void HandleRewardBasedVideoFailedToLoad(object sender,AdFailedToLoadEventArgs args)
    {
        InternalLog("AdmobNetwork.HandleRewardBasedVideoFailedToLoad " + args.Message + " " + args.ToString());
        sendChange(AdType.REWARDED, rewardBasedVideo.getUnitId(), AdChangeType.ERROR);
        OnError("RewardBasedVideoFailedToLoad", getType().value);
    }

    private void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        InternalLog("AdmobNetwork.HandleRewardBasedVideoOpened ");
    }

    private void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        InternalLog("AdmobNetworkHandleRewardBasedVideoStarted");
        sendChange(AdType.REWARDED, rewardBasedVideo.getUnitId(), AdChangeType.SHOW);
    }

    private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        InternalLog("AdmobNetworkHandleRewardBasedVideoClosed");
        sendChange(AdType.REWARDED, rewardBasedVideo.getUnitId(), AdChangeType.CLOSE);


    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;

        InternalLog("AdmobNetworkHandleRewardBasedVideoRewarded " + amount.ToString() + " " + type);
        sendChange(AdType.REWARDED, rewardBasedVideo.getUnitId(), AdChangeType.REWARD);
    }

    private void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        InternalLog("AdmobNetworkHandleRewardBasedVideoLeftApplication");
        sendChange(AdType.REWARDED, rewardBasedVideo.getUnitId(), AdChangeType.CLICK);
    }


    //=====================BANNER====================================
    
    private Dictionary<string, BannerView> bannerById = new Dictionary<string, BannerView>()      {};
    private Dictionary<string, bool> isBannerShowedById = new Dictionary<string, bool>()      {};


    private bool GetIsBannerShowedById(string id)
    {
        return isBannerShowedById.ContainsKey(id);
    }


    public void RequestAndShowBanner(string title = null)
    {
        var adUnitId = GetAdId(AdType.BANNER, title);
        if (adUnitId == null)
        {
            return;
        }
        InternalLog("AdmobNetwork.RequestBanner " + adUnitId);

        BannerView banner;
        if (bannerById.ContainsKey(adUnitId))
        {
            banner = bannerById[adUnitId];
            ShowBanner(title);
            return;
        }
        banner = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        bannerById.Add(adUnitId, banner);

        banner.OnAdLoaded += OnBannerLoaded;
        banner.OnAdFailedToLoad += OnBannerFailedToLoad;
        banner.OnAdOpening += OnBannerOpened;
        banner.OnAdClosed += OnBannerClosed;
        banner.OnAdLeavingApplication += OnBannerLeavingApplication;

        AdRequest request = GetRequest();
        banner.LoadAd(request);
    }

    public void ShowBanner(string title = null)
    {
        var adUnitId = GetAdId(AdType.BANNER, title);
        if (adUnitId == null)
        {
            return;
        }
        if (bannerById.ContainsKey(adUnitId))
        {
            var banner = bannerById[adUnitId];
            banner.Show();

            if (banner.IsLoaded && !GetIsBannerShowedById(adUnitId))
            {
                isBannerShowedById.Add(adUnitId, true);
                sendChange(AdType.BANNER, adUnitId, AdChangeType.SHOW);
            }
        }
    }

    public void HideBanner(string title = null)
    {
        var adUnitId = GetAdId(AdType.BANNER, title);
        if (adUnitId == null)
        {
            return;
        }
        if (bannerById.ContainsKey(adUnitId))
        {
            var banner = bannerById[adUnitId];
            banner.Hide();
        }
    }

    public void OnBannerLoaded(object sender, EventArgs args)
    {
        InternalLog("AdMobNetwork.OnBannerLoaded");
        var banner = (BannerView)sender;
        if (!banner.IsHided)
        {
            banner.Show();
            string adUnitId = banner.getAdUnitId();
            if (!GetIsBannerShowedById(adUnitId))
            {
                isBannerShowedById.Add(adUnitId, true);
            }
            sendChange(AdType.BANNER, adUnitId, AdChangeType.SHOW);
        }
    }

    public void OnBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        InternalLog("AdMobNetwork.OnBannerFailedToLoad: " + args.Message);
        var banner = (BannerView) sender;
        string adUnitId = banner.getAdUnitId();
        sendChange(AdType.BANNER, adUnitId, AdChangeType.ERROR);
    }

    public void OnBannerOpened(object sender, EventArgs args)
    {
        InternalLog("AdMobNetwork.OnBannerOpened");

        var banner = (BannerView)sender;
        string adUnitId = banner.getAdUnitId();
        sendChange(AdType.BANNER, adUnitId, AdChangeType.CLICK);
    }

    public void OnBannerClosed(object sender, EventArgs args)
    {
        InternalLog("AdMobNetwork.OnBannerClosed");

        var banner = (BannerView)sender;
        string adUnitId = banner.getAdUnitId();
        sendChange(AdType.BANNER, adUnitId, AdChangeType.CLOSE);
    }

    public void OnBannerLeavingApplication(object sender, EventArgs args)
    {
        this.InternalLog("HandleAdLeavingApplication event received");
        var banner = (BannerView)sender;
        string adUnitId = banner.getAdUnitId();
    }
}
