/*
 * Fills the shop carousel from the skins asset and keeps it up to date. Start refreshes the asset,
 * wraps each skin in a ScrollbarElement in asset order, loads the list into the scroll bar and
 * scrolls to the equipped skin. It then subscribes to IAP purchases, so each completed purchase
 * refreshes the asset and redraws the bar. Last it notices, one window at a time and once per skin,
 * an achievement skin that is now owned (Use) and a skin whose price the balance now covers (Buy).
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class SkinsLoaderMainMenu : AbstractManager
{
	SkinsAsset skinsAsset;

    AnalyticManager analytic;
    public LoopScrollBar scrollBar;
    IAPProcessor iAP;
    WindowManager winManager;

    bool isCloseModalWindow;
    const string noticedKey = "NoticedSkins";

    void Start()
    {
        iAP = Toolbox.GetManager<IAPProcessor>();
        winManager = Toolbox.GetManager<WindowManager>();
        skinsAsset = Toolbox.Instance.GetSriptableObject<SkinsAsset>();
        skinsAsset.UpdateInfo();
        analytic = Toolbox.GetManager<AnalyticManager>();
        List<ScrollbarElement> newData = new List<ScrollbarElement>();

        foreach (SkinElement iconData in skinsAsset.skins)
        {
            newData.Add(new ScrollbarElement { Element = iconData });
        }

        scrollBar.UpdateData(newData);
        ScrollToCurrentSkin();

        iAP.OnPurchase += OnPurchase;
        ShowNoticeUnlockSkin();
    }

    void Update()
    {
        if (isCloseModalWindow)
        {
            isCloseModalWindow = false;
            ShowNoticeUnlockSkin();
        }
    }

    /// <summary>
    /// Opens the notice for the first skin not yet noticed that is newly owned or now affordable.
    /// </summary>
    void ShowNoticeUnlockSkin()
    {
        List<string> noticed = SaveSystem.Get<List<string>>(noticedKey) ?? new List<string>();
        int softCoins = SoftCoinsVariable.Instance.Value;
        int goldCoins = GoldCoinsVariable.Instance.Value;

        foreach (SkinElement skin in skinsAsset.skins)
        {
            bool isUse = skin.isAchievemtUnlock && skin.isPurchased;
            bool isBuy = !skin.isPurchased && !skin.IsNotPurchase && !skin.isAchievemtUnlock
                && skin.CostSoft <= softCoins && skin.CostGold <= goldCoins;
            if (noticed.Contains(skin.Id) || (!isUse && !isBuy))
            {
                continue;
            }

            noticed.Add(skin.Id);
            SaveSystem.Set<List<string>>(noticedKey, noticed);
            winManager.CreateWindow("NoticeUnlockSkin", ParamsSignal.Build(new ModalNoticeUnlockSkin.Params
            {
                skinsAsset = skinsAsset,
                skin = skin,
                type = isUse ? ModalNoticeUnlockSkin.Params.Type.Use : ModalNoticeUnlockSkin.Params.Type.Buy,
                OnPressButton = (a) => ScrollToCurrentSkin(),
                CloseWindow = () => isCloseModalWindow = true
            }));
            return;
        }
    }

    private void OnPurchase(Product obj)
    {
        // The skin data is refreshed before the bar redraws, so the cells read ownership after the
        // purchase.
        skinsAsset.UpdateInfo();
        scrollBar.UpdateBar();
    }

    public void ScrollToCurrentSkin()
    {
        int indexSkin = GetCurrentSkinIndex();
        scrollBar.ScrollTo(indexSkin);
    }

    /// <summary>
    /// A linear search for the equipped id that returns index 0 when no skin matches.
    /// </summary>
    private int GetCurrentSkinIndex()
    {
        int index = 0;

        for (int i = 0; i < skinsAsset.skins.Count; i++)
        {
            SkinElement item = skinsAsset.skins[i];
            if (CurrentSkinVariable.Instance.Value == item.Id)
            {
                index = i;
                break;
            }
        }


        return index;
    }

    #region Manager methods

    #region Initialization
    public override void OnInit()
    {
    }
    #endregion

    #endregion
}
