/*
 * Opens a window or a screen, chosen by the type field, from the prefab named in namePrefab when
 * the assigned button is clicked, passing an empty ParamsSignal.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenWindowScreen : MonoBehaviour
{
    public enum OpenType { Window, Screen }
    public OpenType type;
    public string namePrefab;
    public Button btn;
    WindowManager windowManager;

    void Start()
    {
        windowManager = Toolbox.GetManager<WindowManager>();
        btn.onClick.AddListener(Open);
    }

    void Open()
    {
        if (type == OpenType.Window)
        {
            windowManager.CreateWindow( namePrefab, new ParamsSignal());
        }
        else if (type == OpenType.Screen)
        {
            windowManager.CreateScreen(namePrefab, new ParamsSignal());
        }
    }
}
