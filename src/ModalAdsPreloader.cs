/*
 * Window shown while an ad loads. Its close button stays hidden for timeToCloseBtnShow seconds,
 * and closing runs Hide, which destroys the window.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class ModalAdsPreloader : AbstractWindow
{
    public Button closeBtn;
    public TextMeshProUGUI textField;
    public float timeToCloseBtnShow = 5f;

    void Start()
    {
        closeBtn.onClick.AddListener(CloseWindow);

        closeBtn.gameObject.SetActive(false);
        // Invoke finds ShowClose by name, so this string must match the method name.
        Invoke("ShowClose", timeToCloseBtnShow);

        textField.text = LOC._("Loading ad...");
    }

    void ShowClose()
    {
        closeBtn.gameObject.SetActive(true);
    }

    void CloseWindow()
    {
        Hide();
    }

    public override void SetParams(ParamsSignal siganl)
    {
    }
}
