/*
 * Runs the level flow. Start binds to the LevelData hooks for restart, rescue, exit and skip, and
 * to HealthData death. Update turns upward grid moves into distance and moves to the next level
 * once a non-endless level's Distance is reached. Restart and exit may show an interstitial ad
 * first, then reload the scene or load MainMenu.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;


public class LevelLogic : MonoBehaviour
{
    private LevelAssets levels;
    public LevelGenerator levelGenerator;
    public PlayerController playerController;

    private AdController adController;
    private WindowManager windowManager;
    private AnalyticManager analytic;
    private DeathLine deathLine;

    public System.Action OnDie = () => {};
    public System.Action OnUpdateScore = () => {};

    private LevelData levelData;
    private HealthData healthData;
    private ScoreData scoreData;


    /// <summary>
    /// Highest grid Y reached so far, used as the baseline for counting distance; it is reset when
    /// the level starts.
    /// </summary>
    private int maxPlayerY;


    private void Start()
    {
        analytic = Toolbox.GetManager<AnalyticManager>();
        adController = Toolbox.GetManager<AdController>();
        windowManager = Toolbox.GetManager<WindowManager>();
        deathLine = Toolbox.GetManager<DeathLine>();

        levelData = Toolbox.Instance.GetBind<LevelData>();
        healthData = Toolbox.Instance.GetBind<HealthData>();
        scoreData = Toolbox.Instance.GetBind<ScoreData>();
        levels = Toolbox.Instance.GetSriptableObject<LevelAssets>();

        levelData.OnRestartLevel += OnRestartLevel;
        levelData.OnRescueLevel += OnRescueLevel;
        levelData.OnExitGame += OnExitGame;

        levelData.CurrentLevel.Value = levels.GetLevel(0);
        maxPlayerY = (int)playerController.transform.localPosition.y;
        levelData.OnSkipLevel += SkipLevel;

        levelData.IsStarted.OnChange += (value) => 
        {
            if (value) maxPlayerY = (int)playerController.transform.localPosition.y;
        };

        healthData.IsDeath.OnChange += OnDeath;

        adController.HideBottomBanner();
        analytic.RunGame();

        // Each item prefab of the first level is created and destroyed right away; none of them is
        // kept.
        foreach (var item in levels.levels.First().Items.items)
        {
            var newObject = Instantiate(item.Prefab);
            Destroy(newObject);
        }
    }

    private void OnExitGame()
    {
        bool isAdShown = false;
        // An ad is tried only after more than 6 seconds of play. If there is no ad, or ShowAd
        // returns false, the menu loads at once.
        if (Time.time - levelData.StartTimeLevel > 6f)
        {
            isAdShown = adController.ShowAd(ShowAdVideoReason.BEFORE_RUN);
            if (isAdShown)
                adController.OnCloseIntertitital += OnCloseAds;
        }

        if (!isAdShown) OnCloseAds();
    }
    private void OnCloseAds()
    {
        // Unsubscribing here stops this handler from running again when a later ad closes.
        adController.OnCloseIntertitital -= OnCloseAds;
        SceneManager.LoadScene("MainMenu");
    }

    private void OnRestartLevel()
    {
        bool isAdShown = false;

        // Follows the same pattern as exit, but the time threshold comes from adSettings and the
        // active scene is reloaded.
        if (Time.time - levelData.StartTimeLevel > adController.adSettings.TrasholdLastRun)
        {
            isAdShown = adController.ShowAd(ShowAdVideoReason.AFTER_RUN);
            if (isAdShown)
                adController.OnCloseIntertitital += OnCloseRestartAds;
        }

        if (!isAdShown) OnCloseRestartAds();
    }
    private void OnCloseRestartAds()
    {
        adController.OnCloseIntertitital -= OnCloseRestartAds;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    private void OnRescueLevel()
    {
        // The target point sits halfway between y = 9 and the death line; a death line at y = 1
        // gives (0, 5). First throws if no object has a CellHandler.
        var centerPosition = new Vector2(0, (9f + deathLine.transform.position.y) / 2);
        var midleCell = levelGenerator.objectsLines.SelectMany(x => x)
                                            .Where(x => x.GetComponent<CellHandler>() != null)
                                            .OrderBy(cell => Vector2.Distance(centerPosition, (Vector2)cell.transform.position))
                                            .First();


        // Calls Destroy on each CellHandler at or below the chosen cell's Y, which includes the
        // chosen cell. ToList builds the whole list before any call runs.
        levelGenerator.objectsLines.SelectMany(x => x)
                .Where(x => x.GetComponent<CellHandler>() != null)
                .Where(x => x.transform.position.y <= midleCell.transform.position.y)
                .Select(x => x.GetComponent<CellHandler>())
               .ToList()
               .ForEach(x => x.Destroy());

        playerController.transform.position = midleCell.transform.position;
        playerController.myPosition = midleCell.GetComponent<CellHandler>().position;
        playerController.SetNormalAnimation();
        // Setting IsContinue makes LevelDataHandler set IsRevival false. Restoring Health lets
        // DeathHandler clear IsDeath. The death line then moves back by one.
        levelData.IsContinue.Value = true;
        healthData.Health.Value = healthData.MaxHealth.Value;
        scoreData.Combo.Value = 0;
        healthData.ChageDeathPosition(-1, null);
    }

    public void OnDeath(bool isDeath)
    {
        // Saves the highest level number the player has died on: dying on level 3 with 5 saved
        // keeps 5.
        if (isDeath)
        {
            int currentLevel = levelData.CurrentLevel.Value.NumLevel;
            int prevMaxLevel = SaveSystem.Get<int>(VariableName.DeathInLevelMax.value);
            int maxLevel = Mathf.Max(currentLevel, prevMaxLevel);
            SaveSystem.Set<int>(VariableName.DeathInLevelMax.value, maxLevel);
        }
    }

    private void SkipLevel()
    {
        // Endless levels ignore skips. Otherwise the next level loads and the per-level distance
        // restarts.
        if (!levelData.CurrentLevel.Value.EndlessLevel)
        {
            levelData.CurrentLevel.Value = levels.NextLevel(levelData.CurrentLevel.Value);
            levelData.CurrentPlayerDistance.Value = 0;
        }
    }

    private void Update()
    {
        if (levelData.CurrentLevel.Value != null)
        {
            // Only new height counts. With a maximum of 4 and a Y of 5, both counters gain 1 and
            // the maximum becomes 5; moving down counts nothing.
            if (playerController.myPosition.Y - maxPlayerY >= 1)
            {
                levelData.CurrentPlayerDistance.Value++;
                levelData.MaxPlayerDistance.Value++;
                maxPlayerY = playerController.myPosition.Y;
            }

            // The reach-level achievement receives the number of the newly loaded level.
            if (!levelData.CurrentLevel.Value.EndlessLevel && 
                levelData.CurrentPlayerDistance.Value >= levelData.CurrentLevel.Value.Distance)
            {
                levelData.CurrentLevel.Value = levels.NextLevel(levelData.CurrentLevel.Value);
                levelData.CurrentPlayerDistance.Value = 0;
                
                AchievementHandler.SetMaxValueAchievemnt(AchievementType.ReachLevel, levelData.CurrentLevel.Value.NumLevel);
            }
        }
    }
}
