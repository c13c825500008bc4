/*
 * Purchase confirmation screen: Awake fills in the localized title, description, perk and button
 * labels and plays the PremiumPurchase sound once per instance. The close button only hides the
 * window, and no parameters are read.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenPurchasingComplete : AbstractWindow
{
    public Button closeBtn;
    public TMPro.TextMeshProUGUI itemlabel1;
    public TMPro.TextMeshProUGUI itemlabel2;
    public TMPro.TextMeshProUGUI itemlabel3;
    public TMPro.TextMeshProUGUI title;
    public TMPro.TextMeshProUGUI description;
    public TMPro.TextMeshProUGUI btnLabel;
    SoundManager sound;

    void Awake()
    {
        closeBtn.onClick.AddListener(Hide);

        // LOC
        itemlabel1.text =  LOC._("Remove ALL ADS");
        itemlabel2.text =  LOC._("FREE revivals");
        itemlabel3.text =  LOC._("Unique skin");
        title.text =  LOC._("Congratulations!");
        description.text =  LOC._("Purchase successful");
        btnLabel.text =  LOC._("Close");

        sound = Toolbox.GetManager<SoundManager>();
        sound.Play("PremiumPurchase");

    }

    public override void Init()
    {
    }

    public override void SetParams(ParamsSignal siganl)
    {
    }
}
