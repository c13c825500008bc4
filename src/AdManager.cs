/*
 * Configures the ad networks and relays their events. Init reads the adParams text asset as JSON
 * and creates AdMob and Appodeal networks from their sections. It subscribes to every event type
 * on both networks and routes all requests and shows to Appodeal. Network events are cloned into a
 * locked queue, and Update re-dispatches them on the main thread to listeners such as
 * AdController. In ad-free mode, or when the asset is missing, currentNetwork stays null and every
 * request or show does nothing.
 */
using System;
using System.Collections.Generic;
using ru.melvanor.change_dispathcher;
using ru.melvanor.utils;
using SimpleJSON;
using UnityEngine;

public class AdManager : MonoBehaviour {

    private const string PARAMS_FILE = "adParams";
    
    public ChangeDispatcher<AdChange> dispatcher = new ChangeDispatcher<AdChange>();
    
    private AdMobNetwork adMob;
    private AppodealNetwork appodeal;
    
    private IAdNetwork currentNetwork;

    public Action<string, string> OnError = (a, b) => { };

    /// <summary>
    /// Guards changes and hasChangesForSend, because OnChange may be called off the main thread
    /// while Update drains the queue.
    /// </summary>
    private object threadLock = new object();

    private List<AdChange> changes = new List<AdChange>();

    private bool isAdFree;

    private bool hasChangesForSend;

    public void Init(bool _isAdsFree = false)
    {
        // Runs before the ad-free return, so the component persists across scene loads in every
        // mode.
        DontDestroyOnLoad(this);

        isAdFree = _isAdsFree;

        if (isAdFree)
        {
            return;
        }

        var file = Resources.Load<TextAsset>(PARAMS_FILE);

        if (file == null)
        {
            Debug.LogError("Couldn't load ad params from " + PARAMS_FILE);
            return;
        }

        var definition = JSON.Parse(file.text);

        // The section keys come from the AdNetworkType values, so the JSON must use the same
        // strings.
        var admobData = definition[AdNetworkType.ADMOB.value];
        var appodealData = definition[AdNetworkType.APPODEAL.value];

        adMob = new AdMobNetwork();
        adMob.Init(admobData);
        adMob.OnError += OnError;

        // Subscribing to every AdChangeType value means each event a network raises is queued,
        // with none filtered out.
        var listTypes = StringEnum.GetAll(typeof(AdChangeType));
        for (int i = 0; i < listTypes.Count; ++i)
        {
            adMob.dispatcher.addChangeListener((AdChangeType)listTypes[i], OnChange);
        }

        appodeal = new AppodealNetwork();
        appodeal.Init(appodealData);
        appodeal.OnError += OnError;

        for (int i = 0; i < listTypes.Count; ++i)
        {
            appodeal.dispatcher.addChangeListener((AdChangeType)listTypes[i], OnChange);
        }

        // Only Appodeal receives requests and show calls. AdMob is initialised, and its events are
        // still relayed if it raises any.
        currentNetwork = appodeal;

        PolicyVariable.Instance.React.OnChange += OnPolicy;
    }

    private void OnDestroy()
    {
        PolicyVariable.Instance.React.OnChange -= OnPolicy;
    }

    private void OnPolicy(bool accept)
    {

    }

    private void OnChange(AdChange change)
    {
        Debug.Log("AdManager.OnChange " + change.type.value);

        lock (threadLock)
        {
            // A clone is queued so the dispatched copy is independent of the instance the network
            // passed in.
            changes.Add(change.Clone());
            hasChangesForSend = true;
        }
    }

    private void Update()
    {
        // The whole drain runs under the lock, so listeners run while it is held. Each dispatch is
        // wrapped in its own try, so one failing listener does not drop the remaining queued
        // events.
        lock (threadLock)
        {
            if (hasChangesForSend)
            {
                Debug.Log("AdManager.Update: changes for send=" + changes.Count);
                for (int i = 0; i < changes.Count; ++i)
                {
                    try
                    {
                        dispatcher.dispatchChange(changes[i], changes[i].type);
                    }
                    catch
                    {
                        Debug.Log("[AdManager] Eror Dispatcher Send");
                    }
                }
                changes.Clear();
                hasChangesForSend = false;
            }
        }
    }

    public void RequestInterstitialVideo()
    {
        if (isAdFree)
        {
            return;
        }

        currentNetwork?.RequestInterstitial();
    }

    public bool ShowInterstitialVideo()
    {
        if (isAdFree)
        {
            return false;
        }

        if (currentNetwork == null)
        {
            return false;
        }

        // Returns the network's own result. AdController uses it as the return value of ShowAd.
        return currentNetwork.ShowInterstitial();
    }

    public void RequestRewardedVideo()
    {
        if (isAdFree)
        {
            return;
        }

        currentNetwork?.RequestRewardedVideo();
    }

    public bool ShowRewardedVideo()
    {
        if (isAdFree)
        {
            return false;
        }

        if (currentNetwork == null)
        {
            return false;
        }

        return currentNetwork.ShowRewardedVideo();
    }  

    /// <summary>
    /// The banner methods do not check isAdFree and rely on currentNetwork being null in that mode.
    /// </summary>
    public void ShowBottomBanner()
    {
        currentNetwork?.RequestAndShowBanner();
    }

    public void HideBottomBanner()
    {
        currentNetwork?.HideBanner();
    }
}
