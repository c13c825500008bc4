/*
 * Reacts to game state held in Toolbox bindings. On death it opens the game-over screen after half
 * a second, and on each level after the first it replays the level-up banner with its sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameUIController : MonoBehaviour
{
    LevelData levelData;
    HealthData healthData;

    public GameObject levelUp;

    SoundManager sound;
    // Start is called before the first frame update
    void Start()
    {
        levelUp.SetActive(false);

        levelData = Toolbox.Instance.GetBind<LevelData>();
        healthData = Toolbox.Instance.GetBind<HealthData>();

        sound = Toolbox.GetManager<SoundManager>();

        healthData.IsDeath.OnChange += (value) =>
        {
            if (value)
            {
                StartCoroutine(OpenGameOverScreen());
            }
        };

        levelData.CurrentLevel.OnChange += (level) =>
        {
            // Level 0 is skipped. Toggling levelUp off and then on re-runs its OnEnable, which
            // restarts any Animator on it even if the banner is still showing.
            if (level.NumLevel > 0) {
                levelUp.SetActive(false);
                levelUp.SetActive(true);
                sound.Play("LevelUp");
            }
        };
    }

    IEnumerator OpenGameOverScreen()
    {
        yield return new WaitForSeconds(0.5f);
        var screenGameOver = new ScreenGameOver.Params();
        // Continue is true only while levelData.IsContinue is false.
        screenGameOver.Continue = !levelData.IsContinue.Value;

        Toolbox.GetManager<WindowManager>().CreateScreen("GameOver", ParamsSignal.Build(screenGameOver));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
