/*
 * Offer screen for the ad-free purchase. It localizes its labels, hides the bottom banner while
 * shown and restores it when hidden. It closes itself when IAPProcessor reports any purchase. Init
 * must run before OnDestroy, which unsubscribes from the IAPProcessor that Init stored.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class ScreenNoAds : AbstractWindow
{
    public Button closeBtn;
    public TMPro.TextMeshProUGUI itemlabel1;
    public TMPro.TextMeshProUGUI itemlabel2;
    public TMPro.TextMeshProUGUI itemlabel3;

    AdController adController;
    IAPProcessor iAP;

    void Awake()
    {
        // Hide is virtual, so the close button goes through the override and the banner is
        // restored.
        closeBtn.onClick.AddListener(Hide);

        // LOC
        itemlabel1.text =  LOC._("Remove ALL ADS");
        itemlabel2.text =  LOC._("FREE revivals");
        itemlabel3.text =  LOC._("Unique skin");
        closeBtn.GetComponent<TMPro.TextMeshProUGUI>().text = LOC._("No, thanks");
    }

    public override void Init()
    {
        adController = Toolbox.GetManager<AdController>();
        iAP = Toolbox.GetManager<IAPProcessor>();
        iAP.OnPurchase += OnPurchase;
    }

    void OnDestroy()
    {
        iAP.OnPurchase -= OnPurchase;
    }

    void OnPurchase(Product obj)
    {
        Hide();
    }

    public override void SetParams(ParamsSignal siganl)
    {
        
    }

    public override void Show()
    {
        adController.HideBottomBanner();
        base.Show();
    }

    public override void Hide()
    {
        adController.ShowBottomBanner();
        base.Hide();
    }
}
