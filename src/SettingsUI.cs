/*
 * Settings panel that slides open and closed through animator triggers and holds the vibration,
 * sound and purchase-restore buttons. The vibration and sound buttons only flip the global
 * VibroVariable and SoundVariable. The button sprites change through those variables' change
 * events, which Awake subscribes and OnDestroy removes. Repeated logo presses unlock extras: an
 * FPS counter and, when the testpayment product is purchased, a button that toggles the no-ads and
 * auto-reward flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsUI : MonoBehaviour
{
    public Button settingsBtn, 
                vibroBtn,
                soundBtn,
                restorePurchaseBtn,
                restoreAdsBtn,
                logoBtn;
    public Animator animator;
    bool isShow;
    int countLogoPressed;
    public GameObject FPSPrefab;
    
    [SerializeField] ButtonSpriteState vibroSprites;
    [SerializeField] ButtonSpriteState soundSprites;

    void Awake()
    {
        // Starts in the closed state so that isShow and the animator agree.
        animator.SetTrigger("Closed");
        isShow = false;
        settingsBtn.onClick.AddListener(OnSettings);
        vibroBtn.onClick.AddListener(OnVibro);
        soundBtn.onClick.AddListener(OnSound);
        restorePurchaseBtn.onClick.AddListener(OnRestore);

        VibroVariable.Instance.React.OnChange += OnChageVibro;
        SoundVariable.Instance.React.OnChange += OnChageSound;

        
        restoreAdsBtn.gameObject.SetActive(false);
        // Yellow marks no-ads as off and red marks it as on; the click handler keeps the colour in
        // step when toggling.
        restoreAdsBtn.image.color = !BaseSingltone<NoAdsVariable>.Instance.Value ? Color.yellow : restoreAdsBtn.image.color = Color.red;
        restoreAdsBtn.onClick.AddListener(()=>{
            // Each click flips NoAdsVariable and AutoRewardlVariable together, and only while
            // testpayment reports as purchased.
            if ( IAPProcessor.GetIsPurchasing("testpayment") && !BaseSingltone<NoAdsVariable>.Instance.Value  )
            {
                BaseSingltone<NoAdsVariable>.Instance.Value = true;
                BaseSingltone<AutoRewardlVariable>.Instance.Value = true;
                restoreAdsBtn.image.color = Color.red;
                return;
            }

            if ( IAPProcessor.GetIsPurchasing("testpayment") && BaseSingltone<NoAdsVariable>.Instance.Value )
            {
                BaseSingltone<NoAdsVariable>.Instance.Value = false;
                BaseSingltone<AutoRewardlVariable>.Instance.Value = false;
                restoreAdsBtn.image.color = Color.yellow;
            }

        });
        logoBtn.onClick.AddListener(()=>{
            countLogoPressed += 1;
            // countLogoPressed is never reset. From the 11th press an FPS counter is created if
            // none exists, and from the 20th press the toggle button appears.
            if ( countLogoPressed > 19 && IAPProcessor.GetIsPurchasing("testpayment") )
            {
                restoreAdsBtn.gameObject.SetActive(true);
            }

            if ( countLogoPressed > 10 )
            {
                if ( FindObjectOfType<FPSCounter>() == null )
                {
                    Instantiate(FPSPrefab);
                }
            }
        });

    }

    void OnDestroy()
    {
        VibroVariable.Instance.React.OnChange -= OnChageVibro;
        SoundVariable.Instance.React.OnChange -= OnChageSound;
    }

    void OnChageVibro(bool value)
    {
        vibroBtn.image.sprite = value ? vibroSprites.On : vibroSprites.Off;
    }

    void OnChageSound(bool value)
    {
        soundBtn.image.sprite = value ? soundSprites.On : soundSprites.Off;
    }

    void OnSettings()
    {
        // isShow picks the trigger and then flips, so the first press sends Open from the closed
        // start.
        string status = isShow ? "Close" : "Open";
        animator.SetTrigger(status);
        isShow = !isShow;
    }

    void OnVibro()
    {
        // Only the variable changes here; OnChageVibro updates the sprite when the variable's
        // change event fires.
        VibroVariable.Instance.Value = !VibroVariable.Instance.Value;
    }

    void OnSound()
    {
        SoundVariable.Instance.Value = !SoundVariable.Instance.Value;
    }

    void OnRestore()
    {
        
    }

    [System.Serializable] private class ButtonSpriteState
    {
        public Sprite On;
        public Sprite Off;
    }
}
