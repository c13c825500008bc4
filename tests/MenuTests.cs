/*
 * Tests of the main menu. Each test starts from a new install through Play.Start or
 * Play.StartAccepted, drives the scene with Driver clicks, frames and waits, and reads what the
 * game reported to AppMetrica, FB, OneSignal and Appodeal, or what the UI shows. Play.Relaunch
 * keeps only the "Save" string in PlayerPrefs and clears the rest, so event lists checked after it
 * hold that launch's events alone. Tests share static state, which is why Play.cs turns off
 * parallel test runs. Most tests end with Play.NoExceptions, so any exception logged during the
 * run fails them.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using AppodealAds.Unity.Api;
using EngineStandIn;
using Facebook.Unity;
using Firebase.Analytics;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Finds the parameters of the latest event with this name: LastIndexOf picks its index in
    /// AppMetrica.Events, and that index is used in EventParameters, which is kept parallel to
    /// Events.
    /// </summary>
    static object Param(string evt, string key) => AppMetrica.EventParameters[AppMetrica.Events.LastIndexOf(evt)][key];

    static string Text(string name) => Play.Find<TextMeshProUGUI>(name).text;

    /// <summary>
    /// Reads the sprite name, so "vibro_off" or "sound_off" can be checked without comparing sprite
    /// objects.
    /// </summary>
    static string Sprite(string name) => Play.Find<Image>(name).sprite.name;

    [Fact]
    public void First_launch_owns_and_equips_Ball_turns_sound_and_vibration_on_and_reports_it_a_second_does_not()
    {
        Play.Start();
        // Three frames let start-up work finish before the saved state and events are checked.
        Driver.Frames(3);

        Assert.Contains(Toolbox.Instance.GetSriptableObject<SkinsAsset>().skins, x => x.Id == "Ball" && x.isPurchased);
        Assert.Equal("Ball", BaseSingltone<CurrentSkinVariable>.Instance.Value);
        Assert.True(BaseSingltone<SoundVariable>.Instance.Value && BaseSingltone<VibroVariable>.Instance.Value);
        // The exact sequence is compared, so "firstopen" must appear on this launch only and in
        // this order.
        Assert.Equal(new[] { "open", "firstopen", "game_loaded" }, AppMetrica.Events);
        Assert.Equal("0", Text("Coins/Value"));

        // The relaunch carries the first launch's save, which is why both counters read 2 below.
        Play.Relaunch();
        Driver.Frames(3);
        Assert.Equal(new[] { "open", "game_loaded" }, AppMetrica.Events);
        Assert.Equal(2, Param("open", "launch_count_general"));
        Assert.Equal(2, Param("open", "launch_count_daily"));

        // Saving a last launch time one second before today's midnight makes the last launch fall
        // on yesterday. The daily counter should then restart at 1 while the general counter keeps
        // counting.
        SaveSystem.Set<string>("Analytic_LastDateTime", DateTime.Now.Date.AddSeconds(-1).ToString(CultureInfo.InvariantCulture));
        Play.Relaunch();
        Assert.Equal(1, Param("open", "launch_count_daily"));
        Play.NoExceptions();
    }

    [Fact]
    public void The_coin_label_shows_the_balance_and_lets_it_go_when_its_scene_closes()
    {
        // StartAccepted also closes the policy window, so the menu underneath can be used.
        Play.StartAccepted();
        var label = Play.Find<TextMeshProUGUI>("Coins/Value");
        BaseSingltone<SoftCoinsVariable>.Instance.Value = 3;
        // The label follows the variable at once, with no frame needed.
        Assert.Equal("3", label.text);

        Driver.Click("Play");
        Driver.Wait(1);
        BaseSingltone<SoftCoinsVariable>.Instance.Value = 4;
        // About a second after Play the menu scene is gone, and the label stays at "3" because it
        // no longer listens to the coin variable.
        Assert.Equal("3", label.text);
        Play.NoExceptions();
    }

    [Fact]
    public void Policy_window_opens_its_links_and_Accept_starts_the_ad_network_once_closed_it_stays_closed()
    {
        Play.Start();
        Driver.ClickLink("Text", "Terms");
        Driver.ClickLink("Text", "Privacy Policy");
        Assert.Equal(new[] { "https://studio.example/terms", "https://studio.example/privacy" }, Application.OpenedUrls);
        // Opening links must not start the ad network; only Accept does.
        Assert.False(Appodeal.IsInitialized);

        Driver.Click("Accept");
        Assert.True(BaseSingltone<PolicyVariable>.Instance.Value);
        Assert.True(Appodeal.IsInitialized);
        // Find returning null shows that Accept also destroyed the window.
        Assert.Null(Driver.Find("Policy(Clone)"));

        Play.Relaunch();
        Driver.Frames(2);
        // Acceptance is saved, so a later launch neither shows the window nor skips starting ads.
        Assert.Null(Driver.Find("Policy(Clone)"));
        Assert.True(Appodeal.IsInitialized);
        Play.NoExceptions();
    }

    [Fact]
    public void Refusing_the_policy_keeps_ads_off_and_outside_the_listed_languages_it_is_accepted_without_a_window()
    {
        Play.Start();
        Driver.Click("Refuse");
        // 65 seconds covers the idle interstitial time, which the banner test puts between 59 and
        // 61 seconds, so a missing "Interstitial_video_start" means no idle ad ran.
        Driver.Wait(65);
        Assert.False(BaseSingltone<PolicyVariable>.Instance.Value);
        Assert.False(Appodeal.IsInitialized);
        Assert.DoesNotContain("Interstitial_video_start", AppMetrica.Events);
        Play.Relaunch();
        // A refusal is remembered just as an acceptance is: the window does not come back.
        Assert.Null(Driver.Find("Policy(Clone)"));

        Play.Start("de_DE.UTF-8");
        // A German locale still gets the window, unlike the Russian one below, which is accepted
        // silently and starts ads.
        Assert.NotNull(Driver.Find("Policy(Clone)"));

        Play.Start("ru_RU.UTF-8");
        Assert.Null(Driver.Find("Policy(Clone)"));
        Assert.True(BaseSingltone<PolicyVariable>.Instance.Value);
        Assert.True(Appodeal.IsInitialized);
        Play.NoExceptions();
    }

    /// <summary>A first launch left with the policy window open, then a launch on these saved results.</summary>
    static void LaunchAfter(int runs, params int[] scores)
    {
        Play.Start();
        // These values are written after the first launch, so they go into the save that Relaunch
        // carries over.
        SaveSystem.Set("Analytic_GeneralRunCount", runs);
        // The scores are stored as a List<int>; calling with no scores saves an empty list.
        SaveSystem.Set("Analytic_LastScoreList", scores.ToList());
        Play.Relaunch();
        Driver.Frames(1);
    }

    [Fact]
    public void Rate_me_waits_for_the_policy_then_Yes_opens_the_store_and_No_the_support_mail_once()
    {
        LaunchAfter(16);
        // The rating question waits while the policy window is open and appears only after Accept.
        Assert.Null(Driver.Find("YesNo(Clone)"));
        Driver.Click("Accept");
        Assert.Equal("Do you like jumping and crushing?", Text("YesNo(Clone)/Text"));
        Driver.Click("Yes");
        // Single also proves that exactly one URL was opened.
        Assert.Equal("https://store.example/android/jumper", Application.OpenedUrls.Single());
        Assert.Equal("yes", Param("rateRequest", "agree"));
        // 16 saved runs gives reason 3, the run-count case of the theory below.
        Assert.Equal(3, Param("rateRequest", "reason"));

        // Zero runs with a last score of 150 gives reason 1, the case of a last score over 100.
        LaunchAfter(0, 150);
        Driver.Click("Accept");
        Driver.Click("No");
        Driver.ClickLink("Ok(Clone)/Text", "support@studio.example");
        Assert.Equal("mailto:support@studio.example", Application.OpenedUrls.Single());
        Assert.Equal("no", Param("rateRequest", "agree"));
        Assert.Equal(1, Param("rateRequest", "reason"));
        Driver.Click("OK");
        Assert.Null(Driver.Find("Ok(Clone)"));

        Play.Relaunch();
        Driver.Frames(1);
        // After one answer the question is not asked again, even on a launch that meets a
        // condition.
        Assert.Null(Driver.Find("YesNo(Clone)"));
        Play.NoExceptions();
    }

    /// <summary>
    /// Each row gives the saved run count, the saved scores and the expected reason, where 0 means
    /// no dialog. The rows come in pairs around the limits: 15 against 16 runs, 5 against 6 runs
    /// with the same scores, and a last score of 19 against 20 with the same earlier scores.
    /// </summary>
    [Theory]
    [InlineData(15, new[] { 100 }, 0)]
    [InlineData(6, new[] { 10, 10, 20 }, 2)]
    [InlineData(5, new[] { 10, 10, 20 }, 0)]
    [InlineData(6, new[] { 10, 10, 19 }, 0)]
    [InlineData(16, new[] { 200 }, 3)]
    public void Rate_me_asks_on_a_last_score_over_100_a_last_score_over_1_5_the_mean_after_5_runs_or_after_15_runs(int runs, int[] scores, int reason)
    {
        LaunchAfter(runs, scores);
        Driver.Click("Accept");
        // The dialog must appear exactly when a reason is expected, and never otherwise.
        Assert.Equal(reason != 0, Driver.Find("YesNo(Clone)") != null);
        if (reason != 0)
        {
            // The "rateRequest" event is only read after an answer, so No is clicked to make it
            // appear.
            Driver.Click("No");
            Assert.Equal(reason, Param("rateRequest", "reason"));
        }
    }

    [Fact]
    public void Settings_toggle_and_keep_vibration_and_sound_the_logo_opens_the_FPS_counter()
    {
        Play.StartAccepted();
        var animator = Play.Find<Animator>("Settings");
        Driver.Click("SettingsButton");
        Driver.Click("SettingsButton");
        // "Closed" is in the list before any click, so the panel is set closed at start; the two
        // clicks then add "Open" and "Close".
        Assert.Equal(new[] { "Closed", "Open", "Close" }, animator.Triggers);

        Driver.Click("Vibro");
        Driver.Click("Sound");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("vibro_off", Sprite("Vibro"));
        Assert.Equal("sound_off", Sprite("Sound"));
        Assert.Null(Driver.Find("RestorePurchase"));

        // Ten taps are not enough; the eleventh opens the FPS counter.
        for (int i = 0; i < 10; i++)
            Driver.Click("StudioLogo");
        Assert.Null(UnityEngine.Object.FindObjectOfType<FPSCounter>());
        Driver.Click("StudioLogo");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<FPSCounter>());

        // The volume is forced back to 1 so the check after the relaunch proves that start-up
        // applies the saved sound-off setting.
        AudioListener.volume = 1;
        Play.Relaunch();
        Assert.Equal(0, AudioListener.volume);
        Assert.False(BaseSingltone<VibroVariable>.Instance.Value);
        Assert.Equal("sound_off", Sprite("Sound"));
        Driver.Click("Sound");
        Assert.Equal(1, AudioListener.volume);
        Play.NoExceptions();
    }

    [Fact]
    public void The_hidden_ads_toggle_shows_after_20_logo_taps_only_after_a_test_payment()
    {
        Play.StartAccepted();
        for (int i = 0; i < 20; i++)
            Driver.Click("StudioLogo");
        // Twenty taps alone show no ads toggle while no test payment is saved.
        Assert.Null(Driver.Find("RestoreAds"));

        // Writes the purchase flag straight into the save instead of buying, and the relaunch
        // loads it.
        SaveSystem.Set("Purchased_testpayment", true);
        Play.Relaunch();
        for (int i = 0; i < 20; i++)
            Driver.Click("StudioLogo");
        Driver.Click("RestoreAds");
        // One tap turns on both the no-ads flag and the free-revival flag.
        Assert.True(BaseSingltone<NoAdsVariable>.Instance.Value && BaseSingltone<AutoRewardlVariable>.Instance.Value);
        Driver.Click("RestoreAds");
        Assert.False(BaseSingltone<NoAdsVariable>.Instance.Value);
        Play.NoExceptions();
    }

    [Fact]
    public void Banner_from_the_second_launch_hidden_in_the_game_and_with_no_ads_one_idle_interstitial()
    {
        Play.StartAccepted();
        Assert.False(Appodeal.IsBannerShown);
        // A wait of 59 seconds gives no idle interstitial yet; two more seconds give one, which
        // brackets the idle time.
        Driver.Wait(59);
        Assert.DoesNotContain("Interstitial_video_start", AppMetrica.Events);
        Driver.Wait(2);
        Assert.Single(AppMetrica.Events, "Interstitial_video_start");
        Driver.Wait(65);
        // A further 65 seconds adds no second idle interstitial on this launch.
        Assert.Single(AppMetrica.Events, "Interstitial_video_start");
        Assert.Equal((int)ShowAdVideoReason.IDLE, Param("Interstitial_video_finish", "show_reason"));

        Play.Relaunch();
        Driver.Frames(1);
        // The banner shows from the second launch, not on the first.
        Assert.True(Appodeal.IsBannerShown);
        Assert.Contains("banner_show", AppMetrica.Events);
        Driver.Click("Play");
        Driver.Wait(1);
        Assert.False(Appodeal.IsBannerShown);

        // The no-ads flag is set before the relaunch, so the next launch starts with it and shows
        // neither the banner nor the idle ad.
        BaseSingltone<NoAdsVariable>.Instance.Value = true;
        Play.Relaunch();
        Driver.Wait(65);
        Assert.False(Appodeal.IsBannerShown);
        Assert.DoesNotContain("Interstitial_video_start", AppMetrica.Events);
        Play.NoExceptions();
    }

    [Fact]
    public void Every_ad_event_reaches_analytics_and_a_failed_load_reports_error_ad()
    {
        Play.StartAccepted();
        // Gets the private "appodeal" field of AdManager so its callbacks can be called directly,
        // without a real ad.
        var appodeal = Play.Private<AppodealNetwork>(Toolbox.Instance.GetComponent<AdManager>(), "appodeal");
        appodeal.onBannerShown();
        appodeal.onBannerClicked();
        appodeal.onInterstitialShown();
        appodeal.onInterstitialClicked();
        appodeal.onInterstitialClosed();
        appodeal.onRewardedVideoShown();
        appodeal.onRewardedVideoFinished(1, "reward");
        appodeal.onInterstitialFailedToLoad();
        // The failed load is checked before any frame passes, so "error_ad" is logged at once.
        Assert.Equal("InterstitialFailedToLoad", Param("error_ad", "errorMessage"));
        Driver.Frames(1);

        Assert.Equal(new[] { "banner_show", "banner_click", "Interstitial_video_start", "Interstitial_video_click",
            "Interstitial_video_finish", "rewarded_video_start", "rewarded_video_finish" },
            AppMetrica.Events.Skip(AppMetrica.Events.IndexOf("error_ad") + 1));
        Assert.Equal(2, FB.LoggedEvents.Count(x => x == AppEventName.ViewedContent));
        Play.NoExceptions();
    }

    /// <summary>
    /// The argument is a number of hours. The saved daily time is moved that far into the past
    /// before the relaunch.
    /// </summary>
    static void LaunchDaysAfter(double hours)
    {
        SaveSystem.Set("LastDailyDate", DateTime.Now.AddHours(-hours).ToString(CultureInfo.InvariantCulture));
        Play.Relaunch();
        Driver.Frames(1);
    }

    [Fact]
    public void Daily_streak_grows_on_the_next_day_resets_after_a_gap_and_goes_to_OneSignal()
    {
        Play.StartAccepted();
        Assert.Equal("0", OneSignal.Tags["daily_quest_progress"]);
        // 30 hours back is the previous day, so the streak grows from 0 to 1.
        LaunchDaysAfter(30);
        Assert.Equal("1", OneSignal.Tags["daily_quest_progress"]);
        // 12 hours back does not change the streak, and 30 more hours raise it to 2.
        LaunchDaysAfter(12);
        Assert.Equal("1", OneSignal.Tags["daily_quest_progress"]);
        LaunchDaysAfter(30);
        Assert.Equal("2", OneSignal.Tags["daily_quest_progress"]);
        LaunchDaysAfter(50);
        // A gap of 50 hours resets the streak to 0, and the StartGamePeriod achievement reads 0 as
        // well.
        Assert.Equal("0", OneSignal.Tags["daily_quest_progress"]);
        Assert.Equal(0, AchievementHandler.GetAchievemnt(AchievementType.StartGamePeriod));
        Play.NoExceptions();
    }

    [Fact]
    public void Resume_activates_Facebook_app_events_again_and_Firebase_analytics_is_enabled_at_start()
    {
        Play.StartAccepted();
        // Polls for up to five seconds instead of asserting at once, because the flag is not yet
        // set when StartAccepted returns.
        Assert.True(SpinWait.SpinUntil(() => FirebaseAnalytics.CollectionEnabled, 5000));
        Assert.Single(FB.LoggedEvents, AppEventName.ActivatedApp);
        Driver.Pause(true);
        // Pausing logs nothing; only the resume below logs a second ActivatedApp.
        Assert.Single(FB.LoggedEvents, AppEventName.ActivatedApp);
        Driver.Pause(false);
        Assert.Equal(2, FB.LoggedEvents.Count(x => x == AppEventName.ActivatedApp));
    }

    [Fact]
    public void Texts_come_from_the_language_file_else_the_default_and_a_missing_phrase_shows_as_itself()
    {
        Play.Start("ru_RU.UTF-8");
        // The Russian language file supplies these phrases, including those on the NoAds window
        // opened below.
        Assert.Equal("Играть", Text("Play"));
        Assert.Equal("Премиум", Text("SkinButton"));
        Driver.Click("NoAds");
        Assert.Equal("Убрать ВСЮ РЕКЛАМУ", Text("Item1"));
        Assert.Equal("Нет, спасибо", Text("NoAds(Clone)/Close"));

        Play.Start("de_DE.UTF-8");
        // The German locale has no file here, so the default English text is shown.
        Assert.Equal("Play", Text("Play"));
        Assert.Equal("Not a phrase", LOC._("Not a phrase"));
        // A missing phrase is returned as its own key and logged, and the log text is matched
        // exactly as the code writes it.
        Assert.Contains("Localizatoin for Not a phrase not found in en", Runtime.Log);
        Play.NoExceptions();
    }
}
