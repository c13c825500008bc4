/*
 * Keeps the level progress bar and the current and next level numbers in step with the distance
 * and level bindings in LevelData.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelBarProgress : MonoBehaviour
{
    LevelData levelData;
    public Image progressBar;
    public TextMeshProUGUI currentLevelInt;
    public TextMeshProUGUI nextLevelInt;
    // Start is called before the first frame update
    void Start()
    {
        levelData = Toolbox.Instance.GetBind<LevelData>();
        levelData.CurrentPlayerDistance.OnChange += OnDistanceChange;
        levelData.CurrentLevel.OnChange += OnLevelChange;
    }

    void OnLevelChange(LevelSettings level)
    {
        if (level != null)
        {
            // NumLevel is shown one-based. On an endless level both labels show the same number;
            // otherwise the next label is one higher, so NumLevel 2 shows 3 and 4.
            currentLevelInt.text = (level.NumLevel + 1).ToString();

            if (!level.EndlessLevel)
            {
                nextLevelInt.text = (level.NumLevel + 2).ToString();
            }
            else
            {
                nextLevelInt.text = (level.NumLevel + 1).ToString();
            }
        }
    }

    void OnDistanceChange(int distance)
    {
        var dist = 0f;

        if (levelData.CurrentLevel.Value != null) {
            // A distance of 150 out of 600 fills a quarter of the bar. With no level the bar stays
            // empty, and Image clamps fillAmount to the range 0–1.
            dist = (float)distance / (float)levelData.CurrentLevel.Value.Distance;
        }

        progressBar.fillAmount = dist;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
