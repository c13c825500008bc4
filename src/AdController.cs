/*
 * Runs ads for the game. Start adds an AdManager to the same GameObject, subscribes to its show,
 * reward, click, close and error events, and schedules delayed pre-loading of interstitial and
 * rewarded videos. The public show methods check the no-ads, cheat and auto-reward flags and a
 * shared cooldown. Rewarded requests queue their result callbacks in a static list. That list is
 * resolved exactly once by the next reward, close or error event. Every relayed event is reported
 * to the analytics manager. Update watches for player input and tries one interstitial after each
 * idle period.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AdController : AbstractManager
{
    /// <summary>
    /// Invoked after an interstitial closes, once its analytics have been sent. It starts as an
    /// empty lambda, so it can be called without a null check.
    /// </summary>
    public Action OnCloseIntertitital = () => { };

    /// <summary>
    /// Можно ли показать рекламу
    /// </summary>
    public bool isCanShow
    {
        get
        {
            // Applies to interstitial and rewarded ads only. OnShowAd sets timeLastShow when
            // either starts, so a new one is allowed only more than 30 seconds later.
            return Time.time - timeLastShow > 30f;
        }
    }

    /// <summary>
    /// Настройки Ad
    /// </summary>
    public AdSettings adSettings;

    /// <summary>
    /// Ads Manager
    /// </summary>
    private AdManager adsManager;

    /// <summary>
    /// Callback после показа Rewarded video
    /// </summary>
    private static List<Action<bool>> OnRewardCallback;

    //Последний показ рекламы
    private float timeLastShow;

    //Последняя активность
    private float timeLastActivity;

    //Показывали ли рекламу при последней активности?
    private bool isShowAdLastActivity;

    //Аналитика
    AnalyticManager analytic;

    //Сколько раз был показан банер за сессию
    private int banner_count_session;

    //Время показа банера
    private float banner_showing_time;

    //Причина показа рекламы
    ShowAdVideoReason showAdVideoReason;

    /// <summary>
    /// A non-null handle means a delayed cache request is already pending. The matching coroutine
    /// resets it to null when it finishes.
    /// </summary>
    private Coroutine coroutineInterstitial;
    private Coroutine coroutineReward;
    private AbstractWindow preloader;

    /// <summary>
    /// Read from and written to SaveSystem on every access, so the value persists between sessions.
    /// ShowBottomBanner shows nothing until it reaches 2.
    /// </summary>
    private int generalCount {
        get {
            return SaveSystem.Get<int>("Analytic_GeneralCount");
        }
        set
        {
            SaveSystem.Set<int>("Analytic_GeneralCount", value);
        }
    }

    public override void OnInit()
    {
    }

    public void Start()
    {

        print("Init AdController");
        // The static list is recreated here, so callbacks queued by an earlier instance are
        // dropped.
        OnRewardCallback = new List<Action<bool>>();
        adSettings = Resources.Load<AdSettings>("AdSettings");
        adsManager = gameObject.AddComponent<AdManager>();
        // Listeners are attached before Init, so they are in place before any network event is
        // relayed.
        adsManager.dispatcher.addChangeListener(AdChangeType.SHOW, OnShowAd);
        adsManager.dispatcher.addChangeListener(AdChangeType.REWARD, OnRewardAd);
        adsManager.dispatcher.addChangeListener(AdChangeType.CLICK, OnClickAd);
        adsManager.dispatcher.addChangeListener(AdChangeType.CLOSE, OnCloseAd);
        adsManager.dispatcher.addChangeListener(AdChangeType.ERROR, OnErrorAd);
        adsManager.OnError += OnError;
        adsManager.Init();
        // Both caches wait their adSettings delay first, so the first ads are requested
        // TrasholdInterstitial and TrasholdReward seconds after Start.
        CacheInterstitial();
        CacheReward();

        // Together with the fixed 30-second rule in isCanShow, the first ad becomes allowed 31 -
        // TrasholdLastShow seconds after Start. For example, TrasholdLastShow = 30 at Time.time 0
        // gives timeLastShow = -29, so ads are allowed once Time.time passes 1.
        timeLastShow = Time.time - adSettings.TrasholdLastShow + 1f;

        analytic = Toolbox.GetManager<AnalyticManager>();
    }

    private void OnError(string errorMessage, string networkId)
    {
        analytic.ErrorAd(errorMessage, networkId);
    }

    /// <summary>
    /// Each callback runs inside its own try, so one throwing callback does not stop the rest.
    /// Clearing the list afterwards means every queued callback fires exactly once per rewarded
    /// attempt.
    /// </summary>
    private void RewardCallback(bool success)
    {
        for (int i = 0; i < OnRewardCallback.Count; i++)
        {
            try
            {
                OnRewardCallback[i]?.Invoke(success);
            }
            catch (System.Exception error)
            {
                Debug.LogError("Reward Action<bool> error: " + error);
            }
        }
        OnRewardCallback.Clear();
    }

    /// <summary>
    /// When REWARD is dispatched before CLOSE, the callbacks receive true and the list is emptied.
    /// The later RewardCallback(false) from OnCloseAd then finds nothing to call. In the opposite
    /// order, the callbacks would receive false.
    /// </summary>
    private void OnRewardAd(AdChange result)
    {
        RewardCallback(true);
        analytic.sender.RewardedVideoFinish(result.adNetwork.value);
    }

    private void OnErrorAd(AdChange result)
    {
        // Only rewarded errors are handled. The queued callbacks receive false, and the preloader
        // window opened by ShowRewardAd is hidden so it does not stay on screen.
        if (result.adType == AdType.REWARDED)
        {
            RewardCallback(false);

            try
            {
                WindowManager manager = Toolbox.GetManager<WindowManager>();

                if (manager != null)
                {
                    var window = manager.GetWindow<ModalAdsPreloader>();
                    window?.Hide();
                }
            }
            catch
            {
            }

            analytic.SpentCredits(1);
        }
    }

    private void OnCloseAd(AdChange result)
    {
        if (result.adType == AdType.REWARDED)
            RewardCallback(false);
        if (result.adType == AdType.INTERSTITIAL)
        {
            // Because OnShowAd set timeLastShow when this interstitial started, the third argument
            // is the whole seconds it stayed open. For example, shown at 100.2 and closed at 115.9
            // gives 15.
            analytic.sender.InterstitalVideoFinish(result.adNetwork.value, showAdVideoReason, (int)(Time.time - timeLastShow), analytic.runDuration, analytic.sessionTimeSeconds);
            OnCloseIntertitital();
        }
    }
    private void OnClickAd(AdChange result)
    {
        if (result.adType == AdType.BANNER) {
            // banner_showing_time is set in ShowBottomBanner, so this reports the whole seconds
            // from the banner request to the click.
            analytic.sender.BannerClick(result.adNetwork.value, banner_count_session, (int)(Time.time - banner_showing_time));
        }
        if (result.adType == AdType.REWARDED) {
            analytic.sender.RewardedVideoClick(result.adNetwork.value);
        }
        if (result.adType == AdType.INTERSTITIAL)
        {
            analytic.sender.InterstitalVideoClick(result.adNetwork.value, showAdVideoReason, (int)(Time.time - timeLastShow), analytic.runDuration, analytic.sessionTimeSeconds);
        }
    }

    private void OnShowAd(AdChange result)
    {
        if (result.adType == AdType.BANNER)
        {
            // The count is sent before it is incremented, so the first banner of a session is
            // reported as 0.
            analytic.sender.BannerShow(result.adNetwork.value, banner_count_session);
            banner_count_session += 1;
        }
        if (result.adType == AdType.REWARDED)
        {
            analytic.sender.RewardedVideoStart(result.adNetwork.value, analytic.sessionTimeSeconds);
            analytic.ViewedContentAd("REWARDED");
        }

        if (result.adType == AdType.INTERSTITIAL)
        {
            analytic.sender.InterstitalVideoStart(result.adNetwork.value);
            analytic.ViewedContentAd("INTERSTITIAL");
        }

        // Only full-screen formats restart the cooldown and close the preloader. Banners never
        // affect isCanShow.
        if (result.adType == AdType.INTERSTITIAL || result.adType == AdType.REWARDED)
        {
            timeLastShow = Time.time;
            print("UpdateLastTime");

            try
            {
                WindowManager manager = Toolbox.GetManager<WindowManager>();

                if (manager != null)
                {
                    var window = manager.GetWindow<ModalAdsPreloader>();
                    window?.Hide();
                }
            }
            catch { }
        }
    }

    /// <summary>
    /// Показать банер внизу
    /// </summary>
    public void ShowBottomBanner()
    {
        // Both the stored general count (at least 2) and the no-ads flag must allow the banner.
        // banner_showing_time changes only when the banner is actually requested.
        if (generalCount >= 2)
        {
            Debug.Log("[AdController] Show baner");

            if (!NoAdsVariable.Instance.Value)
            {
                adsManager.ShowBottomBanner();
                banner_showing_time = Time.time;
            }
        }
    }

    /// <summary>
    /// Скрыть банер
    /// </summary>
    public void HideBottomBanner()
    {
        adsManager.HideBottomBanner();
    }

    /// <summary>
    /// Показать видимо
    /// </summary>
    /// <returns>Показалась ли реклама?</returns>
    public bool ShowAd(ShowAdVideoReason showAdVideoReason)
    {
        bool success = false;
        // If the no-ads or cheat flag is set, nothing is shown and false is returned.
        if (!NoAdsVariable.Instance.Value && !CheatVariable.Instance.Value)
        {
            // The reason is stored even when the cooldown blocks the show. Later close and click
            // analytics report the last stored reason.
            this.showAdVideoReason = showAdVideoReason;

            if (isCanShow)
            {
                success = adsManager.ShowInterstitialVideo();
                // A new delayed cache request follows every show attempt, whether or not it
                // succeeded. CacheInterstitial ignores the call if one is already pending.
                CacheInterstitial();
            }
        }

        return success;
    }


    /// <summary>
    /// Показать Rewarded видимо
    /// </summary>
    /// <param name="OnResult">Результат показа рекламы</param>
    /// <returns>Показалась ли реклама?</returns>
    public bool ShowRewardAd(Action<bool> OnResult)
    {
        bool success = false;
        // If the cooldown blocks the show, OnResult is never called and false is returned, so
        // callers must handle that case themselves.
        if (!AutoRewardlVariable.Instance.Value && !CheatVariable.Instance.Value)
        {
            if (isCanShow)
            {
                try
                {
                    WindowManager manager = Toolbox.GetManager<WindowManager>();

                    if (manager != null)
                    {
                        // The preloader is opened before the video. OnShowAd or a rewarded
                        // OnErrorAd hides it again.
                        manager.CreateWindow("AdsPreloader", new ParamsSignal());
                    }
                }
                catch
                {
                    Debug.Log("[AdController] Error open modal preloader");
                }

                // The check compares delegates, so registering the same delegate twice still gives
                // only one call.
                if (!OnRewardCallback.Contains(OnResult))
                {
                    OnRewardCallback.Add(OnResult);
                }

                // The callback is registered before the show, so it is already queued for any
                // event the show produces. An immediate rewarded request is made, and a delayed
                // one is also scheduled through CacheReward.
                success = adsManager.ShowRewardedVideo();
                adsManager.RequestRewardedVideo();
                CacheReward();
            }
        }
        else if (AutoRewardlVariable.Instance.Value || CheatVariable.Instance.Value)
        {
            // With auto-reward or cheat active, the caller is rewarded at once without an ad, and
            // the method still returns false.
            OnResult(true);
        }

        return success;
    }

    /// <summary>
    /// Закэшировать межстраничное
    /// </summary>
    public void CacheInterstitial()
    {
        // The null check keeps at most one pending interstitial request, however often ShowAd
        // calls this.
        if (coroutineInterstitial == null)
            coroutineInterstitial = StartCoroutine(Cache_Coroutine_Interstitial());
    }

    /// <summary>
    /// Закэшировать награждающее видео
    /// </summary>
    public void CacheReward()
    {
        if (coroutineReward == null)
            coroutineReward = StartCoroutine(Cache_Coroutine_Reward());
    }

    IEnumerator Cache_Coroutine_Interstitial()
    {
        float t = Time.time;
        Debug.Log(String.Format("[AdController] Start wait CacheInterstitial {0} sec CurrentTime: {1}", adSettings.TrasholdInterstitial, t));
        // WaitForSeconds uses scaled game time, so a paused time scale also delays the request.
        yield return new WaitForSeconds(adSettings.TrasholdInterstitial);
        Debug.Log(String.Format("[AdController] End wait CacheInterstitial {0} sec CurrentTime: {1} Diff: {2}", adSettings.TrasholdInterstitial, Time.time, Time.time - t));
        adsManager.RequestInterstitialVideo();
        coroutineInterstitial = null;
    }

    IEnumerator Cache_Coroutine_Reward()
    {
        float t = Time.time;
        Debug.Log(String.Format("[AdController] Start wait CacheReward {0} sec CurrentTime: {1}", adSettings.TrasholdReward, t));
        yield return new WaitForSeconds(adSettings.TrasholdReward);
        Debug.Log(String.Format("[AdController] End wait CacheReward {0} sec CurrentTime: {1} Diff: {2}", adSettings.TrasholdReward, Time.time, Time.time - t));
        adsManager.RequestRewardedVideo();
        coroutineReward = null;
    }

    private void Update()
    {
        // Any held key or mouse button counts as activity. This restarts the idle timer and
        // re-arms the idle ad.
        if (Input.anyKey)
        {
            timeLastActivity = Time.time;
            isShowAdLastActivity = false;
        }

        // Only one attempt is made per idle period. The flag is set even if ShowAd is blocked by
        // the cooldown, so no retry happens until new input arrives. For example, with
        // TrasholdIdle = 60 and the last input at 100, the attempt happens on the first frame
        // after 160.
        if (Time.time > timeLastActivity + adSettings.TrasholdIdle && !isShowAdLastActivity)
        {
            isShowAdLastActivity = true;
            ShowAd(ShowAdVideoReason.IDLE);
            Debug.Log("Show Ads from no activity");
        }
    }
}
