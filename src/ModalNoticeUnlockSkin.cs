/*
 * Window that offers a skin either to use, once unlocked, or to buy for soft coins. SetParams
 * fills the view from a Params object, and the main button applies the skin and reports it through
 * OnPressButton. Either button ends in Hide, which destroys the object, so OnDestroy then calls
 * Params.CloseWindow.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ModalNoticeUnlockSkin : AbstractWindow
{
    public Button btnUse;
    public Button btnCancel;
    public TextMeshProUGUI cancelLabel;
    public TextMeshProUGUI title;
    public Image skinImage;
    public TextMeshProUGUI text;
    public Image coinsImage;

    Params @params;
    SoundManager sound;
    // Start is called before the first frame update
    void Start()
    {
        btnUse.onClick.AddListener(OnButton);
        btnCancel.onClick.AddListener(OnCancel);

        sound = Toolbox.GetManager<SoundManager>();

        cancelLabel.text = LOC._("Cancel");
    }

    void OnButton()
    {
        // Without a skin or a skins asset, the button only closes the window.
        if (@params.skin != null && @params.skinsAsset != null)
        {
            if (@params.type == Params.Type.Use)
            {
                @params.skinsAsset.SetCurrentSkin(@params.skin);
                @params.OnPressButton?.Invoke(@params.skin);
            }
            else if (@params.type == Params.Type.Buy)
            {
                // Only the sound depends on the result of Buy. The skin is made current and
                // OnPressButton fires whether or not Buy returned true.
                if (SkinHandler.Buy(@params.skin))
                {
                    sound.Play("BuySkin");
                }

                @params.skinsAsset.SetCurrentSkin(@params.skin);
                @params.OnPressButton?.Invoke(@params.skin);
            }
        }

        Hide();
    }

    void OnCancel()
    {
        Hide();
    }

    /// <summary>
    /// Runs after either button, because Hide destroys the object, and tells the caller the window
    /// is gone.
    /// </summary>
    private void OnDestroy()
    {
        if (@params != null)
        {
            @params.CloseWindow();
        }
    }

    public override void SetParams(ParamsSignal siganl)
    {
        // The signal must carry a Params whose skin is non-null, since its sprite is read at once.
        @params = ParamsSignal.Parse<Params>(siganl);

        skinImage.sprite = @params.skin.GetSkin();
        if (@params.type == Params.Type.Use)
        {
            title.text = LOC._("NEW SKIN UNLOCKED");
            text.text = LOC._("USE");
            coinsImage.gameObject.SetActive(false);
        }

        if (@params.type == Params.Type.Buy)
        {
            title.text = LOC._("NEW SKIN AVAILABLE");
            text.text = @params.skin.CostSoft.ToString();
            coinsImage.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Travels inside a ParamsSignal. Both callbacks default to no-ops, so callers set only the
    /// ones they need.
    /// </summary>
    [Serializable]
    public class Params
    {
        public SkinsAsset skinsAsset;
        public SkinElement skin;
        public Type type;

        public enum Type
        {
            Use,
            Buy
        }

        public Action<SkinElement> OnPressButton = (a) => { };
        public Action CloseWindow = () => { };
    }
}
