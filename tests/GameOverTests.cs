/*
 * Drives whole runs through the game's UI with the test driver and checks how they end. Group 3
 * runs end in a fall, which opens the game-over panel with its score, best score and a Revive or
 * Replay choice. The tests cover level changes on the way, the rewarded revive, the interstitial
 * shown before Replay or the menu after a longer run, and the 30 s gap between ads. Each test
 * starts its own run through Field or Play, and most end with Play.NoExceptions.
 */
using System.Linq;
using EngineStandIn;
using UnityEngine;
using Xunit;

public class GameOverTests
{
    static TMPro.TextMeshProUGUI Text(string name) => Play.Find<TMPro.TextMeshProUGUI>(name);

    /// <summary>Steps onto an empty cell beside the player (group 3 lets the player fall).</summary>
    static void Fall()
    {
        var at = Field.Player.myPosition;
        // Moves right when GetCell finds no cell there, otherwise left; the step leaves the field
        // only if that side has no cell.
        Field.Step(Field.Generator.GetCell(at.X + 1, at.Y) == null ? KeyCode.RightArrow : KeyCode.LeftArrow);
    }

    [Fact]
    public void Levels_follow_the_distance_with_the_bar_the_banner_the_background_and_the_tiles()
    {
        // Requires cells (2,1) and (2,2) to be plain ground or crystal, so the up steps in this
        // test land on them.
        Field.StartRunWhere(() => Field.Plain(Field.Generator.GetCell(2, 1)) && Field.Plain(Field.Generator.GetCell(2, 2)), 3);
        Field.Step(KeyCode.UpArrow);
        // One step of distance fills the bar to 0.05, compared to three decimal places.
        Assert.Equal(0.05f, Play.Find<UnityEngine.UI.Image>("LevelBar/Progress").fillAmount, 3);
        Assert.Null(Driver.Find("LevelUp"));

        // Puts the distance just short of the change, so the next step raises the level: NumLevel
        // reads 1 while the bar shows "2".
        Field.Level.CurrentPlayerDistance.Value = 19;
        Field.Step(KeyCode.UpArrow);
        var level = Field.Level.CurrentLevel.Value;
        Assert.Equal(1, level.NumLevel);
        Assert.Equal("Level Up!", Text("LevelUp").text);
        Assert.Equal("2", Text("LevelBar/CurrentLevel").text);
        Assert.Equal(level.BackgroundImage, Play.Find<SpriteRenderer>("Background/Back").sprite);
        Assert.Equal(level.GroundTileImage, Field.Generator.GetCell(2, 0).backgroundSprite.sprite);
        Assert.Equal(1, AchievementHandler.GetAchievemnt(AchievementType.ReachLevel));

        var last = Toolbox.Instance.GetSriptableObject<LevelAssets>().levels.Last();
        Field.Level.CurrentLevel.Value = last;
        // With the distance past the last level's, the level must still be the last one two frames
        // later.
        Field.Level.CurrentPlayerDistance.Value = last.Distance + 5;
        Driver.Frames(2);
        Assert.Equal(last, Field.Level.CurrentLevel.Value);

        Fall();
        // The fall stores the number of the level it happened in, in save data under
        // DeathInLevelMax.
        Assert.Equal(last.NumLevel, SaveSystem.Get<int>(VariableName.DeathInLevelMax.value));
        Play.NoExceptions();
    }

    [Fact]
    public void Game_over_shows_the_score_and_the_best_score_and_only_Replay_for_a_short_run()
    {
        Field.RunTo(Field.Has<CristalHandler>, 3);
        // Clears the record so the score of 19 set next becomes the best.
        BaseSingltone<RecordVariable>.Instance.Value = 0;
        Field.Score.Score.Value = 19;
        Fall();
        // The panel only appears after a delay, so it must be absent right after the fall and
        // present half a second later.
        Assert.Null(Driver.Find("GameOver(Clone)"));
        Driver.Wait(0.5f);

        Assert.Equal("19", Text("GameOver(Clone)/Score").text);
        Assert.Equal("Best: 19", Text("GameOver(Clone)/Best").text);
        Assert.Equal("Try again", Text("GameOver(Clone)/Title").text);
        Assert.Null(Driver.Find("Revive"));
        Assert.NotNull(Driver.Find("Replay"));
        var analytic = Toolbox.GetManager<AnalyticManager>();
        // The int cast drops the fraction, e.g. a run of 3.7 s gives a runDuration of 3.
        Assert.Equal((int)(Field.Level.EndTimeLevel - Field.Level.StartTimeLevel), analytic.runDuration);
        foreach (var evt in new[] { "game_over", "game_firstover" })
        {
            var parameters = AppMetrica.EventParameters[AppMetrica.Events.IndexOf(evt)];
            // Both events must carry point10 = 20 and point30 = 30.
            Assert.Equal((20f, 30f), ((float)parameters["point10"], (float)parameters["point30"]));
        }
        Play.NoExceptions();
    }

    /// <summary>A run that went past distance 10 dies, with a rewarded ad loaded.</summary>
    static void DieAfterALongRun()
    {
        Field.StartRun(3);
        Driver.Wait(3);
        Field.Level.MaxPlayerDistance.Value = 11;
        Fall();
        Driver.Wait(0.5f);
    }

    [Fact]
    public void Revive_plays_a_rewarded_ad_and_rescues_the_player_at_the_middle_cell()
    {
        DieAfterALongRun();
        Assert.Equal("Revive?", Text("GameOver(Clone)/SubTitle").text);
        Assert.Null(Driver.Find("Replay"));

        Driver.Click("Revive");
        Assert.Null(Driver.Find("GameOver(Clone)"));
        Assert.Null(Driver.Find("AdsPreloader(Clone)"));
        Assert.Contains("UpdateLastTime", Runtime.Log);
        Assert.False(Field.Health.IsDeath.Value);
        Assert.True(Field.Level.IsContinue.Value);
        // After the revive the player stands on the cell at its grid position, and that cell holds
        // no object.
        var cell = Field.Generator.GetCell(Field.Player.myPosition.X, Field.Player.myPosition.Y);
        Assert.Equal(cell.transform.position, Field.Player.transform.position);
        Assert.True(cell.CellObject == null);
        Assert.Contains("click_revival", AppMetrica.Events);
        Assert.Contains("rewarded_video_finish", AppMetrica.Events);

        // A second fall in the same run must not offer Revive again.
        Fall();
        Driver.Wait(0.5f);
        Assert.Null(Driver.Find("Revive"));
        Play.NoExceptions();
    }

    [Fact]
    public void The_revive_countdown_ends_in_Replay()
    {
        DieAfterALongRun();
        Assert.NotNull(Driver.Find("Revive"));
        // Just over 5 s of countdown replaces Revive with Replay.
        Driver.Wait(5.1f);
        Assert.Null(Driver.Find("Revive"));
        Assert.NotNull(Driver.Find("Replay"));
    }

    [Fact]
    public void Replay_reloads_the_game_at_once_after_a_short_run_and_after_an_interstitial_after_a_long_one()
    {
        Field.StartRun(3);
        Fall();
        Driver.Wait(0.5f);
        var before = Field.Level;
        Driver.Click("Replay");
        // Two frames let the scene reload, and a new LevelData shows that the Game scene was built
        // again.
        Driver.Frames(2);
        Assert.Equal("Game", Runtime.ActiveScene);
        Assert.NotSame(before, Field.Level);
        Assert.DoesNotContain("Interstitial_video_start", AppMetrica.Events);

        Field.Step(KeyCode.UpArrow);
        // Waiting 31 s after one step must end the run on its own, giving a run long enough that
        // Replay shows an interstitial first.
        Driver.Wait(31);
        Assert.True(Field.Health.IsDeath.Value);
        before = Field.Level;
        Driver.Click("Replay");
        Driver.Frames(2);
        Assert.Contains("Interstitial_video_finish", AppMetrica.Events);
        Assert.Contains("game_over_action", AppMetrica.Events);
        Assert.NotSame(before, Field.Level);
        Play.NoExceptions();
    }

    [Fact]
    public void No_thanks_and_Escape_go_back_to_the_menu_after_an_interstitial_when_the_run_lasted_over_6_s()
    {
        Field.StartRun(3);
        Fall();
        Driver.Wait(0.5f);
        Driver.Key(KeyCode.Escape);
        Driver.Frames(1);
        Assert.Equal("MainMenu", Runtime.ActiveScene);
        Assert.DoesNotContain("Interstitial_video_start", AppMetrica.Events);

        Field.StartRunWhere(() => Field.Plain(Field.Generator.GetCell(2, 1)) && Field.Plain(Field.Generator.GetCell(2, 2)), 3);
        Field.Step(KeyCode.UpArrow);
        Field.Step(KeyCode.UpArrow);
        // Polls every half second, for up to 15 s, until the Exit button appears.
        for (int i = 0; i < 30 && Driver.Find("Exit") == null; i++)
            Driver.Wait(0.5f);
        Assert.True(Time.time - Field.Level.StartTimeLevel > 6);
        Driver.Click("Exit");
        Driver.Frames(2);
        Assert.Equal("MainMenu", Runtime.ActiveScene);
        Assert.Contains("Interstitial_video_finish", AppMetrica.Events);
        Play.NoExceptions();
    }

    [Fact]
    public void An_interstitial_waits_30_s_after_the_last_ad()
    {
        Play.StartAccepted();
        var ads = Toolbox.GetManager<AdController>();
        Driver.Wait(4);
        // The ad at 4 s is allowed, the one at 9 s is refused, and at 35 s it is 31 s since the
        // last shown ad, past the 30 s gap.
        Assert.True(ads.ShowAd(ShowAdVideoReason.IDLE));
        Driver.Wait(5);
        Assert.False(ads.ShowAd(ShowAdVideoReason.IDLE));
        Driver.Wait(26);
        Assert.True(ads.ShowAd(ShowAdVideoReason.IDLE));
    }
}
