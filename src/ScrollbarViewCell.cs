/*
 * Renders one skin in the shop carousel and handles taps on it. UpdateContent stores the skin, and
 * UpdateInfo rebuilds every visual from that skin, the coin balances and the current-skin id.
 * UpdatePosition sets the animator pose from the scroll position. While enabled, each cell listens
 * for current-skin changes, so selecting a skin in one cell redraws all active cells. A tap runs
 * BuyOrSelectSkin, which scrolls the bar to the cell, buys the skin if needed, equips it once owned
 * and then redraws.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;

public class ScrollbarViewCell : FancyScrollViewCell<ScrollbarElement, ScrollbarViewContext>
{
    private ScrollbarViewContext context;

    [Header("Skin")]
    public SkinElement skin;

    [Header("Skin facade")]
    public Image skinImage;
    public Image selectedSkinImage;
    public Image shadowSkin;
    public Button button;
    public TextMeshProUGUI btnText;
    public Image coinsImage;
    public TextMeshProUGUI achText;

    [Header("Sprites Buttons")]
    public Sprite normalBtnSprite;
    public Sprite disableBtnSprite;
    public Sprite selectBtnSprite;

    [Header("Sprites Coins")]
    public Sprite softCoinsIcon;
    public Sprite goldCoinsIcon;

    [Header("Misc")]
    public Animator animator;
    /// <summary>
    /// Hash of the state that UpdatePosition samples, computed once per cell.
    /// </summary>
    readonly int hashAnim = Animator.StringToHash("Anim");

    SkinsAsset skinsAsset;
    AnalyticManager analytic;
    SoundManager sound;

    private void OnEnable()
    {
        // OnDisable calls RemoveAllListeners on this button, so each enable leaves exactly one
        // click handler.
        button.onClick.AddListener(BuyOrSelectSkin);
        skinsAsset = Toolbox.Instance.GetSriptableObject<SkinsAsset>();
        analytic = Toolbox.GetManager<AnalyticManager>();
        // OnDisable unsubscribes this, so a disabled cell stops redrawing when the current skin
        // changes.
        CurrentSkinVariable.Instance.React.OnChange += CurrentSkinUpdate;
        sound = Toolbox.GetManager<SoundManager>();
    }

    private void OnDisable()
    {
        button.onClick.RemoveAllListeners();
        CurrentSkinVariable.Instance.React.OnChange -= CurrentSkinUpdate;
    }

    private void CurrentSkinUpdate(string skinId)
    {
        UpdateInfo();
    }

    /// <summary>
    /// Passes the context when generating the cell.
    /// コンテキストはセルを生成する際に渡されます
    /// </summary>
    public override void SetContext(ScrollbarViewContext context)
    {
        this.context = context;
    }

    /// <summary>
    /// Updates the content to be displayed.
    /// Content : Content to be displayed
    /// </summary>
    public override void UpdateContent(ScrollbarElement itemData)
    {
        skin = itemData.Element;
        UpdateInfo();
    }

    public override void UpdatePosition(float position)
    {
        // Plays the state at a normalized time equal to position and then freezes it with speed 0.
        // The cell's pose therefore comes from scroll position alone; for example, 0.5 shows the
        // mid-animation pose.
        animator.Play(hashAnim, -1, position);
        animator.speed = 0;
    }

    private void UpdateInfo()
    {
        // With the cheat flag on, every shown skin is marked owned before the rest of the layout
        // is decided.
        if (BaseSingltone<CheatVariable>.Instance.Value)
        {
            skin.isPurchased = true;
        }

        skinImage.sprite = skin.GetSkin();
        shadowSkin.sprite = skin.GetDisableSkin();

        // A positive soft price takes precedence. For example, CostSoft 0 with CostGold 50 shows
        // "50". Later branches may replace this label with "Premium" or "Select".
        btnText.text = skin.CostSoft > 0 ? skin.CostSoft.ToString() : skin.CostGold.ToString();
        achText.gameObject.SetActive(false);

        skin.isSelected = skin.Id == CurrentSkinVariable.Instance.Value;

        selectedSkinImage.gameObject.SetActive(skin.isSelected);

        // A selected skin hides its button. An unselected skin falls into one of three cases:
        // achievement-locked, premium (IsNotPurchase) or priced.
        if (skin.isSelected == false)
        {
            button.gameObject.SetActive(true);

            if (!skin.IsNotPurchase)
            {
                // For an achievement-locked skin that is not yet owned, the button is replaced by
                // the localized unlock hint.
                if (skin.isAchievemtUnlock && !skin.isPurchased)
                {
                    button.gameObject.SetActive(false);
                    achText.gameObject.SetActive(true);

                    int achValue = skin.achievement.count;
                    int nowValue = AchievementHandler.GetAchievemnt(skin.achievement.type);
                    achText.text = LOC._(skin.TextToUnlock);
                }
            }
            else
            {
                button.image.sprite = normalBtnSprite;
                button.gameObject.SetActive(true);
                btnText.text = LOC._("Premium");
            }
        }
        else
        {
            button.gameObject.SetActive(false);
        }

        int softCoins = SoftCoinsVariable.Instance.Value;
        int goldCoins = GoldCoinsVariable.Instance.Value;

        // Shows the soft icon when there is no gold price and the gold icon when there is one;
        // CostSoft 0 with CostGold 50 picks gold. In any other case the previous sprite is kept.
        if (skin.CostSoft >= 0 && skin.CostGold == 0)
        {
            coinsImage.sprite = softCoinsIcon;
        } else
        if (skin.CostGold > 0)
        {
            coinsImage.sprite = goldCoinsIcon;

        }

        // The coin icon shows only for skins that are still unowned and not premium.
        coinsImage.gameObject.SetActive(  !skin.isPurchased && !skin.isPurchased && !skin.IsNotPurchase);
        // Hidden by default and shown again only in the purchased branch at the end.
        skinImage.gameObject.SetActive(false);
    
        if(skin.CostSoft >= 0 || skin.CostGold > 0)
        {
            if (!skin.isPurchased && !skin.IsNotPurchase)
            {
                // Greys out the button when a positive price exceeds the balance, for example
                // CostSoft 300 with 200 soft coins. The return keeps the price label in place of
                // the Select branch below.
                if ((skin.CostSoft > softCoins && skin.CostSoft > 0) || (skin.CostGold > goldCoins && skin.CostGold > 0))
                {
                    button.image.sprite = disableBtnSprite;
                }
                else
                {
                    button.image.sprite = normalBtnSprite;
                }
                return;
            }
            
        }

 
        if (skin.isPurchased)
        {
            skinImage.gameObject.SetActive(true);
            button.image.sprite = selectBtnSprite;
            btnText.text = LOC._("Select");
            skinImage.gameObject.SetActive(true);
        }
    }

    private void BuyOrSelectSkin()
    {
        // Tapping the current skin does nothing.
        if (skin.isSelected == true) return;
        context.OnPressedCell(this);

        bool isBuy = false;
        if(!BaseSingltone<CheatVariable>.Instance.Value)
        {
            // Outside cheat mode, SkinHandler decides whether the purchase succeeds; in cheat mode
            // the skin is granted directly.
            isBuy =  SkinHandler.Buy(skin);
        }
        else
        {
            SkinsAsset.BuySkin(skin);
            isBuy = true;
        }
        

        if(isBuy)
        {
            analytic.sender.SkinBuy(skin.Id);
            analytic.UnlockedAchievement(skin.Id);
            sound.Play("BuySkin");
        } else
        {
            // A failed tap on an unowned premium skin opens the "NoAds" screen.
            if (skin.IsNotPurchase && !skin.isPurchased)
            {
                WindowManager windowManager = Toolbox.GetManager<WindowManager>();
                if(windowManager != null)
                {
                    windowManager.CreateScreen("NoAds", new ParamsSignal());
                }
                
            }
        }

        // This is checked after the purchase attempt, so a skin that was already owned is
        // equipped, and so is one the purchase has just marked owned.
        if (skin.isPurchased)
        {
            skinsAsset.SetCurrentSkin(skin);
            analytic.sender.SkinSelect(skin.Id);
        }

        // Redraws this cell at once to show its new ownership and selection.
        UpdateInfo();
    }
}
