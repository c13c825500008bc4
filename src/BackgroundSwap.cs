/*
 * Crossfades the background on each level change: the old sprite moves to image2 at full opacity,
 * the new one goes into image1, and a coroutine fades image2's alpha from 1 to 0 over timeToSwap
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class BackgroundSwap : MonoBehaviour {

    public SpriteRenderer image1;
    public SpriteRenderer image2;

    public float timeToSwap;

    private LevelData levelData;

    void Start() {
        levelData = Toolbox.Instance.GetBind<LevelData>();
        levelData.CurrentLevel.OnChange += SwapBackground;
    }

    private void OnDestroy() {
        if(levelData != null && levelData.CurrentLevel != null) {
            levelData.CurrentLevel.OnChange -= SwapBackground;
        }
    }

    void SwapBackground(LevelSettings level) {
        if(level != null) {
            StartCoroutine(ChangeBackground(level.BackgroundImage));
        }
    }

    IEnumerator ChangeBackground(Sprite newBackground) {
        image2.sprite = image1.sprite;
        image2.color = new Color(1,1,1,1);
        image1.sprite = newBackground;
        float newTime = Time.time + timeToSwap;
        float t = 1;
        do {
            // t is the fraction of time left, e.g. timeToSwap 2 with 0.5 s elapsed gives 0.75; the
            // loop stops once it drops below 0.
            t = (newTime - Time.time) / timeToSwap;
            image2.color = new Color(1,1,1,t);
            yield return null;
        } while (t >= 0);
        // Sets exactly 0, since the last t was negative.
        image2.color = new Color(1,1,1,0);
    }
}
