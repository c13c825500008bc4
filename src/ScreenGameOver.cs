/*
 * Game-over screen that offers either a timed, ad-funded revival or a replay, plus an exit button.
 * Awake caches the managers and bound data, binds the score and best-score labels, and starts with
 * the continue and replay buttons hidden. SetParams decides whether revival is allowed. If it is,
 * SetParams runs a countdown bar that swaps to the replay layout when it empties. Every button
 * reports the run to analytics before acting. Continue shows a rewarded ad and rescues the level
 * only if the ad succeeds, while replay and exit ask LevelData to restart or quit.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScreenGameOver : AbstractWindow
{
    /// <summary>
    /// Length of the revival countdown in seconds, measured against Time.time.
    /// </summary>
    public float timeToAds;
    public Button continueBtn;
    public Image progressbarAds;
    public TextMeshProUGUI scoreText, scoreRecordText;
    public Button replayBtn, exitBtn;
    public TextMeshProUGUI Title, subTitle;
    ScoreData scoreData; 
    LevelData levelData;
    AdController adController;
    HealthData playerHealth; 
    ScoreData playerScore;
    AnalyticManager analytic;

    void Awake()
    {
        adController = Toolbox.GetManager<AdController>();
        analytic = Toolbox.GetManager<AnalyticManager>();
        playerHealth = Toolbox.Instance.GetBind<HealthData>();
        playerScore = Toolbox.Instance.GetBind<ScoreData>();
        levelData = Toolbox.Instance.GetBind<LevelData>();

        scoreData = Toolbox.Instance.GetBind<ScoreData>();
        scoreData.Score.OnChange += (value) => {
            scoreText.text = value.ToString();
        };

        RecordVariable.Instance.React.OnChange += (value) => {
            scoreRecordText.text = LOC._("Best:") + " " +  value.ToString();
        };

        // LOC
        exitBtn.GetComponent<TextMeshProUGUI>().text = LOC._("No, thanks");

        // Neither continue nor replay is visible until SetParams picks a layout; exit stays
        // visible.
        DisableAllBtn();
        
        continueBtn.onClick.AddListener(ContinueEvent);
        replayBtn.onClick.AddListener(ReplayEvent);
        exitBtn.onClick.AddListener(ExitEvent);
    }

    public override void SetParams(ParamsSignal signale) {
        Params @params = ParamsSignal.Parse<Params>(signale);

        // Revival is refused when the player got no farther than a distance of 10 or no ad can be
        // shown, whatever the caller asked for.
        if (levelData.MaxPlayerDistance.Value <= 10 || !adController.isCanShow)
        {
            @params.Continue = false;
        }

        SetBtn(@params.Continue);

        if (@params.Continue)
        {
           StartCoroutine(AnimProgressBar(() => {
                SetBtn(false);
           }));
        }
    }

    /// <summary>
    /// Анимация таймера
    /// </summary>
    /// <param name="ActionFromEnd"></param>
    /// <returns></returns>
    IEnumerator AnimProgressBar(System.Action ActionFromEnd) {
        
        // The bar drains from 1 to 0: with timeToAds 5, two seconds in, t is (5 - 2) / 5 = 0.6.
        float newTime = Time.time + timeToAds;
        float t = 0;
        progressbarAds.fillAmount = 0;
        do {
            t = (newTime - Time.time) / timeToAds;
            progressbarAds.fillAmount = t;
            yield return null; 
        }
        while(t > 0);
        // The last frame can leave t slightly below zero, so the bar is set back to 0 before the
        // callback.
        progressbarAds.fillAmount = 0;
        ActionFromEnd();
    }

    void ContinueEvent()
    {
        // Switching to the replay layout first removes the continue button while the ad plays.
        SetBtn(false);

        // Elapsed level time truncated to whole seconds, so 12.8 becomes 12.
        int seconds = (int)(levelData.EndTimeLevel - levelData.StartTimeLevel);
        DeathReason reason = playerHealth.lastDamageType;
        int score = playerScore.Score.Value;
        int level = levelData.CurrentLevel.Value.NumLevel;

        // The fifth argument marks whether the player chose revival; replay and exit pass false.
        analytic.GameOverAction(reason, seconds, playerScore.Score.Value, levelData.IsRevival.Value, true, level);

        // Rescue and hiding wait for the ad result; a false result leaves the screen open with
        // replay and exit.
        adController.ShowRewardAd( (result) => {
            if (result)
            {
                Toolbox.Instance.GetBind<LevelData>().OnRescueLevel(); 
                Hide();
            }
        });

        analytic.ClickRevival(reason, seconds, score, level);
    }

    void ReplayEvent()
    {
        int seconds = (int)(levelData.EndTimeLevel - levelData.StartTimeLevel);
        DeathReason reason = playerHealth.lastDamageType;
        int score = playerScore.Score.Value;
        int level = levelData.CurrentLevel.Value.NumLevel;

        analytic.GameOverAction(reason, seconds, playerScore.Score.Value, levelData.IsRevival.Value, false, level);

        SetBtn(false);
        Toolbox.Instance.GetBind<LevelData>().OnRestartLevel();
        Hide();
    }

    void ExitEvent()
    {
        int seconds = (int)(levelData.EndTimeLevel - levelData.StartTimeLevel);
        DeathReason reason = playerHealth.lastDamageType;
        int score = playerScore.Score.Value;
        int level = levelData.CurrentLevel.Value.NumLevel;

        analytic.GameOverAction(reason, seconds, playerScore.Score.Value, levelData.IsRevival.Value, false, level);

        Toolbox.Instance.GetBind<LevelData>().OnExitGame();
        Hide();
    }

    void DisableAllBtn()
    {
        continueBtn.gameObject.SetActive(false);
        replayBtn.gameObject.SetActive(false);
    }

    void SetBtn(bool isContinue)
    {
        if (isContinue)
        {
            continueBtn.gameObject.SetActive(true);
            replayBtn.gameObject.SetActive(false);
            Title.text =  LOC._("Game over");
            subTitle.text =  LOC._("Revive?");
            subTitle.gameObject.SetActive(true);
        }
        else
        {
            continueBtn.gameObject.SetActive(false);
            replayBtn.gameObject.SetActive(true);
            Title.text =  LOC._("Try again");
            // In the replay layout the subtitle is cleared and hidden.
            subTitle.text = "";
            subTitle.gameObject.SetActive(false);
        }
    }

    public class Params
    {
        public bool Continue = false;
    }
}
