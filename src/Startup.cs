using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the game's objects in code, as the scene and prefab files would: once, the Toolbox with the
/// global managers and the settings assets, and the prefab templates; then each scene as it loads.
/// Objects are built inactive, given their fields, then activated.
/// </summary>
public static class Startup
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void OnLoad()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;

        StartupPrefabs.Build();
        var toolbox = CreateToolbox();
        StartupPrefabs.ConnectPurchase(toolbox.GetComponent<IAPProcessor>());

        new SoftCoinsAllHandle();
    }

    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "MainMenu")
        {
            StartupScenes.BuildMainMenu();
        }
        else if (scene.name == "Game")
        {
            StartupScenes.BuildGame();
        }
    }

    static GameObject CreateToolbox()
    {
        var go = New("Toolbox");
        var toolbox = go.AddComponent<Toolbox>();
        toolbox.scriptableObjects = new List<ScriptableObject>
        {
            StartupAssets.CreateGameSettings(),
            StartupAssets.CreateLevels(),
            StartupAssets.CreateSkins()
        };

        var loc = go.AddComponent<LOC>();
        SetField(loc, "localisationFiles", new[] { new LocalisationFile { language = SystemLanguage.English, fileName = "en" }, new LocalisationFile { language = SystemLanguage.Russian, fileName = "ru" } });
        SetField(loc, "defaultFileName", "en");

        go.AddComponent<FirstSetup>();
        go.AddComponent<AnalyticManager>();
        go.AddComponent<FacebookEventsManager>();
        go.AddComponent<FirebaseManager>();
        go.AddComponent<SoundManager>().soundAsset = StartupAssets.CreateSounds();
        go.AddComponent<AdController>();
        go.AddComponent<IAPProcessor>();
        go.AddComponent<DailyManager>();

        go.SetActive(true);
        return go;
    }

    // ------------------------------------------------------------ helpers for the builders

    /// <summary>
    /// A new object: a root one is inactive until activated; a child one waits for its root.
    /// </summary>
    public static GameObject New(string name, Transform parent = null, bool ui = false)
    {
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent == null)
        {
            go.SetActive(false);
        }
        else
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    /// <summary>
    /// A blank placeholder sprite that carries a name.
    /// </summary>
    public static Sprite Art(string name)
    {
        var sprite = Sprite.Create(Texture2D.whiteTexture, new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    public static SpriteRenderer AddSprite(GameObject go, string art)
    {
        var renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = art == null ? null : Art(art);
        return renderer;
    }

    public static TextMeshProUGUI Label(Transform parent, string name, string text = "", string locID = null)
    {
        var go = New(name, parent, true);
        var label = go.AddComponent<TextMeshProUGUI>();
        label.text = text;
        if (locID != null)
        {
            go.AddComponent<LocTextPro>().locID = locID;
        }
        return label;
    }

    public static Image Image(Transform parent, string name, Sprite sprite)
    {
        var image = New(name, parent, true).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    /// <summary>
    /// A button with its label on the same object, and the click sound.
    /// </summary>
    public static Button Button(Transform parent, string name, string locID = null)
    {
        var go = New(name, parent, true);
        go.AddComponent<Image>().sprite = Art("button");
        var button = go.AddComponent<Button>();
        go.AddComponent<ButtonClick>();
        var label = go.AddComponent<TextMeshProUGUI>();
        if (locID != null)
        {
            label.text = locID;
            go.AddComponent<LocTextPro>().locID = locID;
        }
        return button;
    }

    /// <summary>
    /// Sets a private [SerializeField] field, as the engine's loader does.
    /// </summary>
    public static void SetField(object target, string name, object value)
    {
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    public static object GetField(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }
}
