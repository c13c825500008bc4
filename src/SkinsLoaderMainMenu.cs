/*
 * Fills the shop carousel from the skins asset and keeps it up to date. Start refreshes the asset,
 * wraps each skin in a ScrollbarElement in asset order, loads the list into the scroll bar and
 * scrolls to the equipped skin. It then subscribes to IAP purchases, so each completed purchase
 * refreshes the asset and redraws the bar.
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
            if (BaseSingltone<CurrentSkinVariable>.Instance.Value == item.Id)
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
