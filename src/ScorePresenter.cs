/*
 * Mirrors the bound ScoreData score into a text label, rewriting it on every change event
 * subscribed in Start.
 */
using TMPro;
using UnityEngine;

public class ScorePresenter : MonoBehaviour
{
    public TextMeshProUGUI scoreText;
    public ScoreData scoreData;
    
    void Start()
    {
        scoreData = Toolbox.Instance.GetBind<ScoreData>();
        scoreData.Score.OnChange += (score) => {
            scoreText.text = score.ToString();            
        };
        
    }

    void Update()
    {
        
    }
}
