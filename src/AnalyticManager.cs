/*
 * Tracks launches, sessions, runs and one-time milestones for analytics. Counters and flags
 * persist in SaveSystem under "Analytic_" keys, and events go to AnalyticSender and
 * FacebookEventsManager. OnInit creates the sender. Start builds the device profile, looks up the
 * Facebook manager, stamps the launch time, reports the open and first open, and starts a
 * coroutine that polls the active scene every frame. Several events are sent once per install
 * through a persisted flag, and some are also limited to once per session by an in-memory flag.
 * Swype and BuyItem use facebookEvents, which is set in Start, so Start must run before them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnalyticManager : AbstractManager
{

    private readonly string prefix = "Analytic_";
    public AnalyticSender sender;
    public SocialProfile profile;
    public FacebookEventsManager facebookEvents;

    public DateTime launchTime;
    /// <summary>
    /// Whole seconds since Start stamped launchTime, truncated; 90.7 s gives 90.
    /// </summary>
    public int sessionTimeSeconds
    {
        get
        {
            return (int)(DateTime.Now - launchTime).TotalSeconds;
        }
    }

    public int runDuration;

    private bool isScrollSkinSession = false;

    private int _sessionRunCount = 0;
    /// <summary>
    /// The setter applies only the change to the persisted all-time count, so raising the session
    /// count from 3 to 4 also adds 1 to generalRunCount.
    /// </summary>
    public int sessionRunCount
    {
        get
        {
            return _sessionRunCount;
        }
        set
        {
            int value_delta = value - _sessionRunCount;
            _sessionRunCount = value;
            generalRunCount += value_delta;
        }
    }

    public int generalRunCount
    {
        get
        {
            return SaveSystem.Get<int>(prefix + "GeneralRunCount");
        }
        set
        {
            SaveSystem.Set<int>(prefix + "GeneralRunCount", value);
        }
    }

    /// <summary>
    /// Persisted number of app launches; Open raises it by one on each launch.
    /// </summary>
    public int generalCount
    {
        get
        {
            return SaveSystem.Get<int>(prefix + "GeneralCount");
        }
        private set
        {
            SaveSystem.Set<int>(prefix + "GeneralCount", value);
        }
    }

    readonly CultureInfo culture = CultureInfo.InvariantCulture;

    /// <summary>
    /// Start and every event method call into sender, so OnInit must run before them.
    /// </summary>
    public override void OnInit()
    {
        sender = new AnalyticSender();
        sender.init();
    }

    private void Start()
    {
        profile = new SocialProfile();
        profile.init();

        facebookEvents = Toolbox.GetManager<FacebookEventsManager>();

        launchTime = DateTime.Now;

        // On a first launch this sends OPEN before FIRST_OPEN. FirstOpen also stores FirstRunDate,
        // which BuyItem later reads.
        SendFirstOpen();

        StartCoroutine(StartSceneGameEvent());
    }


    void SendFirstOpen()
    {
        Open();
        FirstOpen();
    }

    void FirstOpen()
    {
        bool isFirstOpen = SaveSystem.Get<bool>(prefix + "FirstOpen");
        if (!isFirstOpen)
        {
            SaveSystem.Set<bool>(prefix + "FirstOpen", true);
            // Dates are written and parsed with the invariant culture so that stored strings read
            // back the same under any device locale.
            string nowTimeString = DateTime.Now.ToString(culture);
            SaveSystem.Set<string>(prefix + "FirstRunDate", nowTimeString);
            sender.FirstOpen(profile);
        }
    }

    void Open()
    {
        int daily_count = 1;
        int time_from_last_open = 0;
        DateTime currentDay = DateTime.Now;
        string temp = SaveSystem.Get<string>(prefix + "LastDateTime");
        // When no date has been stored, lastDay equals now. That gives 0 hours and the same
        // calendar day, so DailyCount is incremented from its stored value.
        DateTime lastDay = string.IsNullOrEmpty(temp) ? currentDay : DateTime.Parse(temp, culture);
        // Truncated hours: a last open 26.5 hours ago gives 26.
        time_from_last_open = (int)(currentDay - lastDay).TotalHours;

        generalCount += 1;

        // Compares calendar days, not elapsed time. Opens at 23:00 and at 01:00 the next day reset
        // the daily count to 1, even though only 2 hours passed.
        if (currentDay.Date == lastDay.Date)
            daily_count = SaveSystem.Get<int>(prefix + "DailyCount") + 1;
        else
            daily_count = 1;

        SaveSystem.Set<string>(prefix + "LastDateTime", currentDay.ToString(culture));
        SaveSystem.Set<int>(prefix + "DailyCount", daily_count);

        sender.Open(daily_count, generalCount, time_from_last_open);
    }

    /// <summary>
    /// Runs for the app's lifetime. START_CLICK is checked on the frame the active scene changes to
    /// "Game" and is sent only once per install. While "MainMenu" is active it calls GameLoaded
    /// every frame, and that method reports only the first call.
    /// </summary>
    IEnumerator StartSceneGameEvent()
    {
        string oldSceneName = "";

        while (true)
        {
            string sceneName = SceneManager.GetActiveScene().name;
            if (oldSceneName != sceneName)
            {
                if (sceneName == "Game")
                {
                    oldSceneName = sceneName;
                    bool isStartClick = SaveSystem.Get<bool>(prefix + "StartClick");
                    if (!isStartClick)
                    {
                        sender.StartClick(sessionTimeSeconds);
                        SaveSystem.Set<bool>(prefix + "StartClick", true);
                    }
                }
            }

            if (sceneName != oldSceneName)
                oldSceneName = sceneName;

            if (sceneName == "MainMenu")
                GameLoaded();

            yield return null;
        }
    }

    bool isGameLoaded = false;
    void GameLoaded()
    {
        if (!isGameLoaded)
        {
            isGameLoaded = true;
            // Converts seconds since startup to milliseconds; 3.25 s gives 3250.
            int startup = (int)(Time.realtimeSinceStartup * 1000f);
            print($"SturtupTime: {startup} ms or {startup / 1000f} s");
            sender.GameLoaded(startup);
        }
    }

    /// <summary>
    /// Reports skin scrolling at most once per session.
    /// </summary>
    public void SkinsScroll()
    {
        if (!isScrollSkinSession)
        {
            isScrollSkinSession = true;
            sender.SkinsScroll();
        }
    }

    /// <summary>
    /// Sent once per install; the persisted flag is set only after the event is handed to the
    /// sender.
    /// </summary>
    public void FirstGameOver(DeathReason death_reason, int run_duration_sec, int points, bool revival, int level)
    {
        bool firstGameOver = SaveSystem.Get<bool>(prefix + "FirstGameOver");
        if (!firstGameOver)
        {
            sender.FirstGameOver(death_reason, run_duration_sec, points, sessionRunCount, generalRunCount, revival, level);
            SaveSystem.Set<bool>(prefix + "FirstGameOver", true);
        }
    }

    public void GameOver(DeathReason death_reason, int run_duration_sec, int points, bool revival, int level)
    {
        // Adds the current soft-coin total, which the sender reports as points_all.
        int cristalsAll = SoftCoinsAllVariable.Instance.Value;
        sender.GameOver(death_reason, run_duration_sec, points, cristalsAll, sessionRunCount, generalRunCount, revival, level);
    }

    public void GameOverAction(DeathReason death_reason, int run_duration_sec, int points, bool revival, bool isRevival, int level)
    {
        sender.GameOverAction(death_reason, run_duration_sec, points, sessionRunCount, generalRunCount, revival, isRevival, level, sessionTimeSeconds);
    }

    public void ClickRevival(DeathReason death_reason, int durationSession, int score, int level)
    {
        sender.ClickRevival(death_reason, durationSession, score, sessionRunCount, generalRunCount, level);
    }

    /// <summary>
    /// Because of the sessionRunCount setter, each call raises both the session and the all-time
    /// run counts.
    /// </summary>
    public void RunGame()
    {
        sessionRunCount++;
    }

    bool isFirstSwypeSend = false;
    /// <summary>
    /// The in-memory flag limits the check to the first swipe of a session. The persisted flag
    /// sends GAME_CONTROL and the Facebook tutorial event only once per install.
    /// </summary>
    public void Swype()
    {
        if (!isFirstSwypeSend)
        {
            isFirstSwypeSend = true;
            bool isSwypeControl = SaveSystem.Get<bool>(prefix + "GameControl");
            if (!isSwypeControl)
            {
                sender.GameControl();
                facebookEvents.CompletedTutorial();
                SaveSystem.Set<bool>(prefix + "GameControl", true);
            }
        }
    }

    bool isFirstCollectCristal = false;
    public void CollectCristal()
    {
        if (!isFirstCollectCristal)
        {
            isFirstCollectCristal = true;
            bool isFirstPoint = SaveSystem.Get<bool>(prefix + "GameFirstPoint");
            if (!isFirstPoint)
            {
                sender.GameFirstPoint();
                SaveSystem.Set<bool>(prefix + "GameFirstPoint", true);
            }
        }
    }

    /// <summary>
    /// days_from_install counts whole days since FirstRunDate and stays 0 if that string is missing
    /// or fails to parse, since the exception is caught. The sender receives fixed values of 1 for
    /// value, 0 for entry_point and 0 for local_time.
    /// </summary>
    public void BuyItem(string productId)
    {
        //item_id - productId;
        //value - 1;
        int days_from_install = 0;
        try
        {
            days_from_install = (int)(DateTime.Now - DateTime.Parse(SaveSystem.Get<string>(prefix + "FirstRunDate"), culture)).TotalDays;
        }
        catch
        {
            Debug.Log("No parse FirstRunDate!");
        }

        int launch_count_general = SaveSystem.Get<int>(prefix + "GeneralCount");

        int launch_count_daily = SaveSystem.Get<int>(prefix + "DailyCount");

        //entry_point - 0
        int entry_point = 0;
        sender.BuyItem(productId, 1, entry_point, days_from_install, launch_count_general, launch_count_daily, 0, sessionTimeSeconds, profile);

        facebookEvents.Purchased();
    }

    /// <summary>
    /// Keeps the last five scores, oldest first: adding a sixth drops the entry at index 0.
    /// </summary>
    public void SaveScore(int score)
    {
        List<int> scoreList = SaveSystem.Get<List<int>>(prefix + "LastScoreList");
        if (scoreList == null)
            scoreList = new List<int>();

        scoreList.Add(score);

        if (scoreList.Count > 5)
        {
            scoreList.RemoveAt(0);
        }

        SaveSystem.Set<List<int>>(prefix + "LastScoreList", scoreList);
    }
    /// <summary>
    /// Returns an empty list when no scores have been saved.
    /// </summary>
    public List<int> GetScores()
    {
        List<int> scoreList = SaveSystem.Get<List<int>>(prefix + "LastScoreList");
        if (scoreList == null)
            scoreList = new List<int>();

        return scoreList;
    }

    public void UnlockedAchievement(string skinId)
    {
        facebookEvents.UnlockedAchievement(skinId);
    }

    public void ViewedContentAd(string contentID)
    {
        facebookEvents.ViewedContentAd(contentID);
    }

    public void SpentCredits(float value)
    {
        facebookEvents.SpentCredits(value);
    }

    public void ErrorAd(string errorMessage, string networkId)
    {
        sender.ErrorAd(errorMessage, networkId);
    }
}
