/*
 * Initializes the Facebook SDK on Awake and again on each resume, logging app activation every
 * time. The public methods log standard app events only when the SDK is initialized; otherwise the
 * events are dropped without notice.
 */
using System.Collections.Generic;
using Facebook.Unity;

public class FacebookEventsManager : AbstractManager
{
    public override void OnInit() { }

	void Awake ()
    {
        InitFB();
    }

    /// <summary>
    /// When the SDK is not yet initialized, activation is logged in the init callback, after
    /// initialization completes.
    /// </summary>
    void InitFB()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
            FB.LogAppEvent(AppEventName.ActivatedApp);//mobile app activate
        }
        else
            FB.Init(delegate {
                FB.ActivateApp();
                FB.LogAppEvent(AppEventName.ActivatedApp);//mobile app activate
            });
    }

    /// <summary>
    /// A false pauseStatus means the app resumed, which triggers activation again.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if(!pauseStatus)
            InitFB();
    }

    public void CompletedTutorial()
    {
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(AppEventName.CompletedTutorial);//mobile tutorial completion
        }
    }

    public void Purchased()
    {
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(AppEventName.Purchased);//mobile purchase
        }
    }

    public void ViewedContentAd(string contentID)
    {
        if (FB.IsInitialized)
        {
            var parameters = new Dictionary<string, object>();
            // Marks the viewed content as an ad, identified by the given content ID.
            parameters.Add(AppEventParameterName.ContentType, "ad");
            parameters.Add(AppEventParameterName.ContentID, contentID);
            FB.LogAppEvent(AppEventName.ViewedContent, null, parameters);//mobile content view
        }
    }

    public void UnlockedAchievement(string skinId)
    {
        if (FB.IsInitialized)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add(AppEventParameterName.ContentID, skinId);
            // The skin ID is reported as the content ID of the unlocked achievement.
            FB.LogAppEvent(AppEventName.UnlockedAchievement, null, parameters);//mobile achievement unlocked
        }
    }

    public void SpentCredits(float value)
    {
        if (FB.IsInitialized)
        {
            // The amount is reported as the event's summable value.
            FB.LogAppEvent(AppEventName.SpentCredits, valueToSum: value);//mobile spent credits
        }
    }
}
