/*
 * Generic modal dialog with up to four buttons (yes, no, cancel, close) and a text body that may
 * contain clickable TextMeshPro links. SetParams unpacks a ParamsSignal into Params by reflection
 * and wires whichever buttons are assigned. It overrides the body and button labels only when the
 * matching string is non-empty. Each button handler fires the Action delegate, then the On
 * delegate, then hides the window if IsAutoClose is set. OnDestroy reports destruction through
 * OnCloseWidow, and link clicks are routed to OnTextUrlClick with the link's id and text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ModalWindow : AbstractWindow, IPointerClickHandler {
    public Button yesBtn, noBtn, cancelBtn, closeBtn;
    public TextMeshProUGUI text;
    public Params @params;

    /// <summary>
    /// Установка параметров
    /// </summary>
    /// <param name="siganl"></param>
    public override void SetParams(ParamsSignal siganl)
    {
        // Fields missing from the signal keep their Params defaults, so unspecified callbacks stay
        // as no-op lambdas.
        @params = ParamsSignal.Parse<Params>(siganl);

        // Null-conditional calls let a prefab leave any of the four buttons unassigned.
        yesBtn?.onClick.AddListener(ClickYes);
        noBtn?.onClick.AddListener(ClickNo);
        cancelBtn?.onClick.AddListener(ClickCancel);
        closeBtn?.onClick.AddListener(ClickClose);

        if (!string.IsNullOrEmpty(@params.Text))
        {
            text.text = @params.Text;
        }

        if (yesBtn != null && !string.IsNullOrEmpty(@params.TextYes))
        {
            // The label is the first TextMeshProUGUI found under the button; a button without one
            // keeps its prefab text.
            TextMeshProUGUI name = yesBtn.GetComponentInChildren<TextMeshProUGUI>();
            if (name != null)
            {
                name.text = @params.TextYes;
            }
        }

        if (noBtn != null && !string.IsNullOrEmpty(@params.TextNo))
        {
            TextMeshProUGUI name = noBtn.GetComponentInChildren<TextMeshProUGUI>();
            if (name != null)
            {
                name.text = @params.TextNo;
            }
        }

        if (cancelBtn != null && !string.IsNullOrEmpty(@params.TextCancel))
        {
            TextMeshProUGUI name = cancelBtn.GetComponentInChildren<TextMeshProUGUI>();
            if (name != null)
            {
                name.text = @params.TextCancel;
            }
        }

        if (closeBtn != null && !string.IsNullOrEmpty(@params.TextClose))
        {
            TextMeshProUGUI name = closeBtn.GetComponentInChildren<TextMeshProUGUI>();
            if (name != null)
            {
                name.text = @params.TextClose;
            }
        }
    }

    /// <summary>
    /// Нажатие на подтверждение
    /// </summary>
    void ClickYes()
    {
        // The Action delegate runs before the On delegate, and both run before the window may
        // hide.
        @params?.ActionYes?.Invoke();
        @params?.OnYes?.Invoke();
        AutoClose();
    }

    /// <summary>
    /// Нажатие на отказ
    /// </summary>
    void ClickNo()
    {
        @params?.ActionNo?.Invoke();
        @params?.OnNo?.Invoke();
        AutoClose();
    }

    /// <summary>
    /// Нажатие на отмену
    /// </summary>
    void ClickCancel()
    {
        @params?.ActionCancel?.Invoke();
        @params?.OnCancel?.Invoke();
        AutoClose();
    }

    /// <summary>
    /// Нажатие на закрытие
    /// </summary>
    void ClickClose()
    {
        @params?.ActionClose?.Invoke();
        @params?.OnClose?.Invoke();
        AutoClose();
    }

    /// <summary>
    /// Автоматическое закрытие окна
    /// </summary>
    void AutoClose()
    {
        // With IsAutoClose false the window stays open after any button press.
        if (@params.IsAutoClose)
        {
            Hide();
        }
    }


    void OnDestroy()
    {
        // Fires on destruction of the window object rather than on a button press, so it runs no
        // matter which button was used.
        @params?.OnCloseWidow?.Invoke();
    }

    public void OnPointerClick(PointerEventData eventData) {
        // Hit-tests the text at the mouse position against Camera.main; -1 means no link lies
        // under the pointer.
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(text,  Input.mousePosition, Camera.main );
        if(linkIndex!=-1)
        { // was a link clicked?
            TMP_LinkInfo linkInfo = text.textInfo.linkInfo[linkIndex];

            // open the link id as a url, which is the metadata we added in the text field
            @params?.OnTextUrlClick(linkInfo.GetLinkID(), linkInfo.GetLinkText() );
        }
    }

    /// <summary>
    /// Every callback defaults to an empty lambda, so callers set only the ones they need and unset
    /// ones do nothing; IsAutoClose defaults to true.
    /// </summary>
    public class Params
    {
        public string Text;
        public string TextYes, TextNo, TextCancel, TextClose;
        public System.Action OnYes = () => { };
        public System.Action OnNo = () => { };
        public System.Action OnCancel = () => { };
        public System.Action OnClose = () => { };
        public System.Action ActionYes = () => { };
        public System.Action ActionNo = () => { };
        public System.Action ActionCancel = () => { };
        public System.Action ActionClose = () => { };
        public bool IsAutoClose = true;
        public System.Action OnCloseWidow = () => {};
        public System.Action<string, string> OnTextUrlClick = (a, b) => {};
    }
}
