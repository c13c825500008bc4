/*
 * Turns named analytics events into parameter dictionaries and reports them to AppMetrica. Each
 * public method clears the single shared tmpDict, fills it and passes it to SendMessage.
 * SendMessage adds common fields, reports the event, flushes the buffer and clears the dictionary
 * again. Because every method fills the same dictionary, one call must finish before the next
 * starts. Several game-over events also send the score rounded to multiples of 10 and 30.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnalyticSender
{
    /// <summary>
    /// When true, events are traced with Debug.Log.
    /// </summary>
    bool isDebug = false;

    public DateTime launchTime;
    /// <summary>
    /// Measured from init, not from the manager's own launch time.
    /// </summary>
    public int sessionTimeSeconds
    {
        get
        {
            return (int)(DateTime.Now - launchTime).TotalSeconds;
        }
    }	

    /// <summary>
    /// Subscribes to AppMetrica activation and starts the session clock that feeds
    /// session_duration_sec.
    /// </summary>
    public void init()
    {
        if (isDebug)
            Debug.Log("init AppMetrica");

        AppMetrica.Instance.OnActivation += OnActivate;
        launchTime = DateTime.Now;
    }

    void OnActivate(YandexAppMetricaConfig config)
    {
        if (isDebug)
            Debug.Log("[Sender] OnActivate AppMetrica");
    }

    /// <summary>
    /// Shared payload that every event method clears and refills before sending.
    /// </summary>
    Dictionary<string, object> tmpDict = new Dictionary<string, object>();

    /// <summary>
    /// A null payload reports only the event name, without any common fields. Otherwise
    /// session_duration_sec is added unless the caller already set it, as StartClick,
    /// GameOverAction and BuyItem do. device_id and group_id are always added with Add, so a caller
    /// that set either key would cause an exception. The buffer is flushed after every event, and
    /// the passed dictionary itself gains the extra keys.
    /// </summary>
    protected virtual void SendMessage(AnalyticEventType eventType, Dictionary<string, object> parameters = null)
    {
        if (isDebug)
            Debug.Log("AnalyticSender.SendMessage " + eventType.value);

        if (parameters == null)
            AppMetrica.Instance.ReportEvent(eventType.value);
        else
        {
            if (!parameters.ContainsKey("session_duration_sec"))
                parameters.Add("session_duration_sec", sessionTimeSeconds);
            parameters.Add("device_id", SystemInfo.deviceUniqueIdentifier);
            parameters.Add("group_id", MyGroupVariable.Instance.Value);
            AppMetrica.Instance.ReportEvent(eventType.value, parameters);
        }

        AppMetrica.Instance.SendEventsBuffer();

        tmpDict.Clear();
    }

    public void FirstOpen(SocialProfile prof)
    {
        tmpDict.Clear();
        tmpDict.Add("platform", prof.platform);
        tmpDict.Add("device", prof.device);

        SendMessage(AnalyticEventType.FIRST_OPEN, tmpDict);
    }

    public void Open(int launch_count_daily, int launch_count_general, int time_from_last_open)
    {
        tmpDict.Clear();
        tmpDict.Add("launch_count_daily", launch_count_daily);
        tmpDict.Add("launch_count_general", launch_count_general);
        tmpDict.Add("time_from_last_open", time_from_last_open);

        SendMessage(AnalyticEventType.OPEN, tmpDict);
    }

    public void GameLoaded(int loading_duration_ms)
    {
        tmpDict.Clear();
        tmpDict.Add("loading_duration_ms", loading_duration_ms);

        // Integer division truncates: 3250 ms gives 3.
        int loading_duration_s = loading_duration_ms / 1000;
        tmpDict.Add("loading_duration_s", loading_duration_s);
        SendMessage(AnalyticEventType.GAME_LOADED, tmpDict);
    }

    public void BannerShow(string network_id, int banner_count_session)
    {
        tmpDict.Clear();
        tmpDict.Add("network_id", network_id);
        tmpDict.Add("banner_count_session", banner_count_session);

        SendMessage(AnalyticEventType.BANNER_SHOW, tmpDict);
    }
    public void BannerClick(string network_id, int banner_count_session, int showing_time)
    {
        tmpDict.Clear();
        tmpDict.Add("network_id", network_id);
        tmpDict.Add("banner_count_session", banner_count_session);
        tmpDict.Add("showing_time", showing_time);

        SendMessage(AnalyticEventType.BANNER_CLICK, tmpDict);
    }

    public void StartClick(int session_duration_sec)
    {
        tmpDict.Clear();
        tmpDict.Add("session_duration_sec", session_duration_sec);

        SendMessage(AnalyticEventType.START_CLICK, tmpDict);
    }

    public void SkinsScroll()
    {
        SendMessage(AnalyticEventType.SKINS_SCROLL, null);
    }

    public void SkinBuy(string skin_id)
    {
        tmpDict.Clear();
        tmpDict.Add("skin_id", skin_id);

        SendMessage(AnalyticEventType.SKIN_BUY, tmpDict);
    }

    public void SkinSelect(string skin_id)
    {
        tmpDict.Clear();
        tmpDict.Add("skin_id", skin_id);

        SendMessage(AnalyticEventType.SKIN_SELECT, tmpDict);
    }

    public void GameControl()
    {
        SendMessage(AnalyticEventType.GAME_CONTROL, null);
    }

    public void GameFirstPoint()
    {
        SendMessage(AnalyticEventType.GAME_FIRSTPOINT, null);
    }

    public void FirstGameOver(DeathReason death_reason, int run_duration_sec, int points, int play_num_session, int play_num_general, bool can_revival, int level)
    {
        tmpDict.Clear();
        // Enum values are sent as their integer, and booleans as 1 or 0.
        tmpDict.Add("death_reason", (int)death_reason);
        tmpDict.Add("run_duration_sec", run_duration_sec);
        tmpDict.Add("points", points);
        tmpDict.Add("play_num_session", play_num_session);
        tmpDict.Add("play_num_general", play_num_general);
        tmpDict.Add("can_revival", can_revival ? 1 : 0);
        tmpDict.Add("level", level);

        // Rounds to the nearest multiple with Mathf.Round, which sends halves to even. Points 47
        // give 50 and 60; points 45 give 4.5, which rounds to 4, so 40. GameOver, GameOverAction
        // and ClickRevival repeat this rounding.
        float points10 = Mathf.Round(points / 10f) * 10;
        float points30 = Mathf.Round(points / 30f) * 30;
        tmpDict.Add("point10", points10);
        tmpDict.Add("point30", points30);
        SendMessage(AnalyticEventType.FIRST_GAME_OVER, tmpDict);
    }

    public void GameOver(DeathReason death_reason, int run_duration_sec, int points, int allPoints, int play_num_session, int play_num_general, bool can_revival, int level)
    {
        tmpDict.Clear();
        tmpDict.Add("death_reason", (int)death_reason);
        tmpDict.Add("run_duration_sec", run_duration_sec);
        tmpDict.Add("points", points);
        // points_all carries the caller's total, which the manager fills with the soft-coin
        // balance.
        tmpDict.Add("points_all", allPoints);
        tmpDict.Add("play_num_session", play_num_session);
        tmpDict.Add("play_num_general", play_num_general);
        tmpDict.Add("can_revival", can_revival ? 1 : 0);
        tmpDict.Add("level", level);

        float points10 = Mathf.Round(points / 10f) * 10;
        float points30 = Mathf.Round(points / 30f) * 30;
        tmpDict.Add("point10", points10);
        tmpDict.Add("point30", points30);
        SendMessage(AnalyticEventType.GAME_OVER, tmpDict);
    }

    public void GameOverAction(DeathReason death_reason, int run_duration_sec, int points, int play_num_session, int play_num_general, bool can_revival, bool is_revival, int level, int session_duration_sec)
    {
        tmpDict.Clear();
        tmpDict.Add("death_reason", (int)death_reason);
        tmpDict.Add("run_duration_sec", run_duration_sec);
        tmpDict.Add("points", points);
        tmpDict.Add("play_num_session", play_num_session);
        tmpDict.Add("play_num_general", play_num_general);
        tmpDict.Add("can_revival", can_revival ? 1 : 0);
        tmpDict.Add("is_revival", is_revival ? 1 : 0);
        tmpDict.Add("level", level);
        // Setting session_duration_sec here stops SendMessage from replacing it with this sender's
        // own clock.
        tmpDict.Add("session_duration_sec", session_duration_sec);

        float points10 = Mathf.Round(points / 10f) * 10;
        float points30 = Mathf.Round(points / 30f) * 30;
        tmpDict.Add("point10", points10);
        tmpDict.Add("point30", points30);
        SendMessage(AnalyticEventType.GAME_OVER_ACTION, tmpDict);
    }

    public void ClickRevival(DeathReason death_reason, int run_duration_sec, int points, int play_num_session, int play_num_general, int level)
    {
        tmpDict.Clear();
        tmpDict.Add("death_reason", (int)death_reason);
        tmpDict.Add("run_duration_sec", run_duration_sec);
        tmpDict.Add("points", points);
        tmpDict.Add("play_num_session", play_num_session);
        tmpDict.Add("play_num_general", play_num_general);
        tmpDict.Add("level", level);

        float points10 = Mathf.Round(points / 10f) * 10;
        float points30 = Mathf.Round(points / 30f) * 30;
        tmpDict.Add("point10", points10);
        tmpDict.Add("point30", points30);
        SendMessage(AnalyticEventType.CLICK_REVIVAL, tmpDict);
    }

    public void RewardedVideoStart(string network_id, int session_duration_sec)
    {
        tmpDict.Clear();
        tmpDict.Add("network_id", network_id);
        tmpDict.Add("session_duration_sec", session_duration_sec);
        SendMessage(AnalyticEventType.REWARDED_VIDEO_START, tmpDict);
    }
    public void RewardedVideoClick(string network_id)
    {
        tmpDict.Clear();
        tmpDict.Add("network_id", network_id);
        SendMessage(AnalyticEventType.REWARDED_VIDEO_CLICK, tmpDict);
    }
    public void RewardedVideoFinish(string network_id)
    {
        tmpDict.Clear();
        tmpDict.Add("network_id", network_id);
        SendMessage(AnalyticEventType.REWARDED_VIDEO_FINISH, tmpDict);
    }

    public void InterstitalVideoStart(string network_id)
    {
        tmpDict.Clear();
        tmpDict.Add("network_id", network_id);
        SendMessage(AnalyticEventType.INTERSTITIAL_VIDEO_START, tmpDict);
    }
    public void InterstitalVideoClick(string network_id, ShowAdVideoReason show_reason, int time_from_last_video_sec, int last_run_duration_sec, int session_duration_sec)
    {
        tmpDict.Clear();
        tmpDict.Add("network_id", network_id);
        // The show reason is sent as its enum's integer value.
        tmpDict.Add("show_reason", (int)show_reason);
        tmpDict.Add("time_from_last_video_sec", time_from_last_video_sec);
        tmpDict.Add("last_run_duration_sec", last_run_duration_sec);
        tmpDict.Add("session_duration_sec", session_duration_sec);
        SendMessage(AnalyticEventType.INTERSTITIAL_VIDEO_CLICK, tmpDict);
    }
    public void InterstitalVideoFinish(string network_id, ShowAdVideoReason show_reason, int time_from_last_video_sec, int last_run_duration_sec, int session_duration_sec)
    {
        tmpDict.Clear();
        tmpDict.Add("network_id", network_id);
        tmpDict.Add("show_reason", (int)show_reason);
        tmpDict.Add("time_from_last_video_sec", time_from_last_video_sec);
        tmpDict.Add("last_run_duration_sec", last_run_duration_sec);
        tmpDict.Add("session_duration_sec", session_duration_sec);
        SendMessage(AnalyticEventType.INTERSTITIAL_VIDEO_FINISH, tmpDict);
    }

    public void PlayableVideoStart(string network_id)
    {
        tmpDict.Clear();
        tmpDict.Add("network_id", network_id);
        SendMessage(AnalyticEventType.PLAYABLE_VIDEO_START, tmpDict);
    }
    public void PlayableVideoClick(string network_id, ShowAdVideoReason show_reason, int time_from_last_video_sec, int last_run_duration_sec, int session_duration_sec)
    {
        tmpDict.Clear();
        tmpDict.Add("network_id", network_id);
        tmpDict.Add("show_reason", (int)show_reason);
        tmpDict.Add("time_from_last_video_sec", time_from_last_video_sec);
        tmpDict.Add("last_run_duration_sec", last_run_duration_sec);
        tmpDict.Add("session_duration_sec", session_duration_sec);
        SendMessage(AnalyticEventType.PLAYABLE_VIDEO_CLICK, tmpDict);
    }
    public void PlayableVideoFinish(string network_id)
    {
        tmpDict.Clear();
        tmpDict.Add("network_id", network_id);
        SendMessage(AnalyticEventType.PLAYABLE_VIDEO_FINISH, tmpDict);
    }

    /// <summary>
    /// Platform and device come from the profile, so its init must have run first.
    /// </summary>
    public void BuyItem(string item_id, float value, int entry_point, int days_from_install, int launch_count_general, int launch_count_daily, int local_time, int session_duration_sec, SocialProfile prof)
    {
        tmpDict.Clear();
        tmpDict.Add("item_id", item_id);
        tmpDict.Add("value", value);
        tmpDict.Add("entry_point", entry_point);
        tmpDict.Add("days_from_install", days_from_install);
        tmpDict.Add("launch_count_general", launch_count_general);
        tmpDict.Add("launch_count_daily", launch_count_daily);
        tmpDict.Add("local_time", local_time);
        tmpDict.Add("session_duration_sec", session_duration_sec);
        tmpDict.Add("platform", prof.platform);
        tmpDict.Add("device", prof.device);

        SendMessage(AnalyticEventType.BUY_ITEM, tmpDict);
    }

    public void ErrorAd(string errorMessage, string network_id)
    {
        tmpDict.Clear();
        tmpDict.Add("errorMessage", errorMessage);
        tmpDict.Add("network_id", network_id);
        SendMessage(AnalyticEventType.ERROR_AD, tmpDict);
    }

    public void RateMe(string agree, int reason)
    {
        tmpDict.Clear();
        tmpDict.Add("agree", agree);
        tmpDict.Add("reason", reason);
        SendMessage(AnalyticEventType.RATEME, tmpDict);
    }
}
