/*
 * Main menu. It shows the bottom ad banner and hides the no-ads button once NoAdsVariable turns
 * true. On Play it fades the canvas group out before loading the Game scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuUIController : MonoBehaviour
{
    public Button playBtn;
    public CanvasGroup group;

    public GameObject noAdsBtn;

    private AdController adController;

	void Start()
	{
		playBtn.onClick.AddListener(Play);

        BaseSingltone<NoAdsVariable>.Instance.React.OnChange += NoBtnAdsDisable;

		adController = Toolbox.GetManager<AdController>();
		adController.ShowBottomBanner();
	}

    private void NoBtnAdsDisable(bool value)
    {
        if(value)
        {
            noAdsBtn.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        // Removing the handler keeps the singleton's event from calling into this destroyed
        // object.
        BaseSingltone<NoAdsVariable>.Instance.React.OnChange -= NoBtnAdsDisable;
    }

    void Play()
    {
        StartCoroutine(PlayAnim(StartGame));
        
    }

    void StartGame()
    {
        SceneManager.LoadScene("Game");
    }

    IEnumerator PlayAnim(System.Action onEndAnim)
    {
        var alfaTime = 0.2f;
        float alfaNewTime = Time.time + alfaTime;
        float t = 1;

        do
        {
            // t falls from 1 to 0 over alfaTime, so 0.1 s in gives 0.5. The last frame sets a
            // negative t; then alpha is pinned to 0 and onEndAnim runs.
            t = (alfaNewTime - Time.time) / alfaTime;
            group.alpha = t;
            yield return null;
        } while (t >= 0);

        group.alpha = 0;
        onEndAnim();
    }
}
