/*
 * Each scene build makes new inactive roots: a camera, a canvas with its own WindowManager, and,
 * for Game, the gameplay objects. Components are added and their references are set while the
 * roots are inactive. Activate then turns the roots on in the order given. Children are activated
 * with their root, so only roots are passed.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Builds the objects of the MainMenu and Game scenes when they load. Objects whose Start reads what
/// another sets are activated after it.
/// </summary>
public static class StartupScenes
{
    static GameObject Camera(float size)
    {
        var go = Startup.New("Main Camera");
        // z -10 puts the camera in front of the sprites at z 0; an orthographic size of 8 shows 8
        // units above and below the centre.
        go.transform.position = new Vector3(0, 0, -10);
        go.AddComponent<Camera>().orthographicSize = size;
        return go;
    }

    static Transform Canvas()
    {
        var go = Startup.New("Canvas", null, true);
        var windows = go.AddComponent<WindowManager>();
        // A copy, so this scene's manager cannot change the shared list in StartupPrefabs.
        windows.prefabs = new List<GameObject>(StartupPrefabs.Windows);
        windows.root = go.transform;
        return go.transform;
    }

    static void Activate(params GameObject[] roots)
    {
        foreach (var root in roots)
        {
            // Roots are activated in the order they are passed.
            root.SetActive(true);
        }
    }

    public static void BuildMainMenu()
    {
        var camera = Camera(8);
        var canvas = Canvas();

        var policy = canvas.gameObject.AddComponent<PolicyController>();
        // Two policy links, keyed by Id.
        policy.urls = new List<PolicyController.UrlItem>
        {
            new PolicyController.UrlItem { Id = "LCKP", Url = "https://studio.example/terms" },
            new PolicyController.UrlItem { Id = "PK", Url = "https://studio.example/privacy" }
        };
        var rateme = canvas.gameObject.AddComponent<RatemeController>();
        rateme.minScoreP1 = 100;
        rateme.minCountSessionN1 = 5;
        rateme.minCountSessionN2 = 15;
        rateme.needMiddleMultiplier = 1.5f;
        rateme.urlToAndroidMarket = "https://store.example/android/jumper";
        rateme.urlToIosMarket = "https://store.example/ios/jumper";

        var menuObject = Startup.New("Menu", canvas, true);
        var menu = menuObject.AddComponent<MainMenuUIController>();
        menu.group = menuObject.AddComponent<CanvasGroup>();
        // The logo is made as a button and then gets the "logo" sprite.
        Startup.Button(menuObject.transform, "Logo").GetComponent<Image>().sprite = Startup.Art("logo");
        menu.playBtn = Startup.Button(menuObject.transform, "Play", "Play");
        var noAds = Startup.Button(menuObject.transform, "NoAds");
        noAds.GetComponent<Image>().sprite = Startup.Art("no_ads");
        // Opens the "NoAds" window that StartupPrefabs registered.
        var open = noAds.gameObject.AddComponent<OpenWindowScreen>();
        open.type = OpenWindowScreen.OpenType.Screen;
        open.namePrefab = "NoAds";
        open.btn = noAds;
        menu.noAdsBtn = noAds.gameObject;

        var coins = Startup.Image(menuObject.transform, "Coins", Startup.Art("coin_soft"));
        coins.gameObject.AddComponent<SoftCoinsUIHandler>().valueText = Startup.Label(coins.transform, "Value");

        var skinsObject = Startup.New("Skins", menuObject.transform, true);
        var positionController = skinsObject.AddComponent<ScrollPositionController>();
        var scrollBar = skinsObject.AddComponent<LoopScrollBar>();
        // These fields are private, so they are set by reflection.
        Startup.SetField(scrollBar, "positionController", positionController);
        Startup.SetField(scrollBar, "cellBase", StartupPrefabs.SkinCell);
        Startup.SetField(scrollBar, "cellContainer", skinsObject.transform);
        var left = Startup.Button(menuObject.transform, "SkinLeft");
        var right = Startup.Button(menuObject.transform, "SkinRight");
        // The left and right buttons step the scroll bar.
        left.onClick.AddListener(scrollBar.PrevElement);
        right.onClick.AddListener(scrollBar.NextElement);
        scrollBar.buttonLeft = left.gameObject;
        scrollBar.buttonRight = right.gameObject;
        menuObject.AddComponent<SkinsLoaderMainMenu>().scrollBar = scrollBar;

        BuildSettings(canvas);
        // Only the camera and the canvas are roots; everything else in the menu is under the
        // canvas.
        Activate(camera, canvas.gameObject);
    }

    static void BuildSettings(Transform canvas)
    {
        var go = Startup.New("Settings", canvas, true);
        var settings = go.AddComponent<SettingsUI>();
        settings.animator = go.AddComponent<Animator>();
        settings.settingsBtn = Startup.Button(go.transform, "SettingsButton");
        settings.logoBtn = Startup.Button(go.transform, "StudioLogo");
        settings.vibroBtn = Startup.Button(go.transform, "Vibro");
        settings.soundBtn = Startup.Button(go.transform, "Sound");
        settings.restorePurchaseBtn = Startup.Button(go.transform, "RestorePurchase");
        // The restore-purchase button gets PlatformObjectDisabled with a list holding only
        // IPhonePlayer.
        settings.restorePurchaseBtn.gameObject.AddComponent<PlatformObjectDisabled>().platforms = new List<RuntimePlatform> { RuntimePlatform.IPhonePlayer };
        settings.restoreAdsBtn = Startup.Button(go.transform, "RestoreAds");
        settings.FPSPrefab = StartupPrefabs.FPS;
        // Reads the settings' sprite-pair field and sets its On and Off sprites, e.g. "vibro_on"
        // and "vibro_off".
        SetSprites(Startup.GetField(settings, "vibroSprites"), "vibro");
        SetSprites(Startup.GetField(settings, "soundSprites"), "sound");
    }

    static void SetSprites(object state, string name)
    {
        Startup.SetField(state, "On", Startup.Art(name + "_on"));
        Startup.SetField(state, "Off", Startup.Art(name + "_off"));
    }

    public static void BuildGame()
    {
        var camera = Camera(8);
        // The target size 8 matches the camera's orthographic size.
        camera.AddComponent<CameraSizeFixer>().targetSize = 8;
        camera.AddComponent<CameraShake>();

        var installers = Startup.New("Installers");
        installers.AddComponent<GameInstaller>();
        var playerInstaller = installers.AddComponent<PlayerInstaller>();

        var deathLineObject = Startup.New("DeathLine");
        // The death line starts at y -7, the same as its startPosition and
        // GameSettings.MinLineDeathPosition.
        deathLineObject.transform.position = new Vector3(0, -7);
        Startup.AddSprite(deathLineObject, "laser");
        var deathLine = deathLineObject.AddComponent<DeathLine>();
        deathLine.startPosition = -7;
        deathLine.maxPosition = 6;
        deathLine.stepHeight = 0.5f;

        var map = Startup.New("Map");
        map.transform.position = new Vector3(-2, -5);
        var generatorObject = Startup.New("LevelGenerator");
        var generator = generatorObject.AddComponent<LevelGenerator>();
        generator.mapRoot = map.transform;
        generator.maxWidth = 5;
        generator.maxHeight = 16;
        generator.slowTime = 5;
        generator.slowSpeed = 0.2f;

        var canvas = Canvas();
        // The player is a child of the map, so it is activated with the map, which comes after the
        // generator in the Activate call.
        var playerObject = Startup.New("Player", map.transform);
        Startup.AddSprite(playerObject, "player");
        var player = playerObject.AddComponent<PlayerController>();
        player.animator = playerObject.AddComponent<Animator>();
        player.maxTimeAnimation = 0.2f;
        player.superJumpFXPrefab = StartupPrefabs.SuperJump;
        // The splash image sits under the canvas and is set inactive itself, so it stays hidden
        // when the canvas activates.
        player.splashScreen = Startup.Image(canvas, "Splash", Startup.Art("splash")).gameObject;
        player.splashScreen.SetActive(false);
        playerInstaller.components.Add(player);

        var controls = Startup.New("Controls");
        var swipe = controls.AddComponent<SwypeControl>();
        swipe.minY = -8;
        swipe.maxY = 8;
        // The player gets three controls: swipe, keyboard and the on-screen arrows.
        player.controls.Add(swipe);
        player.controls.Add(controls.AddComponent<KeyboardControl>());
        player.controls.Add(BuildArrows(canvas));

        var logicObject = Startup.New("LevelLogic");
        var logic = logicObject.AddComponent<LevelLogic>();
        logic.levelGenerator = generator;
        logic.playerController = player;

        var background = Startup.New("Background");
        var swap = background.AddComponent<BackgroundSwap>();
        // Two renderers with no sprite.
        swap.image1 = Startup.AddSprite(Startup.New("Back", background.transform), null);
        swap.image2 = Startup.AddSprite(Startup.New("BackOld", background.transform), null);
        swap.timeToSwap = 0.5f;

        BuildGameUI(canvas);
        // The canvas is activated last, after the camera, installers, death line, generator, map,
        // controls, logic and background.
        Activate(camera, installers, deathLineObject, generatorObject, map, controls, logicObject, background, canvas.gameObject);
    }

    static ArrowControl BuildArrows(Transform canvas)
    {
        var go = Startup.New("Arrows", canvas, true);
        var arrows = go.AddComponent<ArrowControl>();
        arrows.leftBtn = Arrow(go.transform, "Left");
        arrows.rightBtn = Arrow(go.transform, "Right");
        arrows.upBtn = Arrow(go.transform, "Up");
        arrows.downBtn = Arrow(go.transform, "Down");
        return arrows;
    }

    static EventButton Arrow(Transform parent, string name)
    {
        // The sprite name is "arrow_" plus the lower-case name, e.g. "arrow_left".
        var image = Startup.Image(parent, name, Startup.Art("arrow_" + name.ToLower()));
        return image.gameObject.AddComponent<EventButton>();
    }

    static void BuildGameUI(Transform canvas)
    {
        var ui = canvas.gameObject;

        var score = Startup.Label(canvas, "Score", "0");
        // The score label starts at "0".
        score.gameObject.AddComponent<ScorePresenter>().scoreText = score;

        var combo = Startup.Label(canvas, "Combo");
        var comboElement = combo.gameObject.AddComponent<ComboElement>();
        comboElement.ComboText = combo;
        combo.gameObject.AddComponent<Animator>();
        // ComboHandler sits on the canvas object and points at the combo element.
        ui.AddComponent<ComboHandler>().comboElement = comboElement;

        var bar = Startup.New("LevelBar", canvas, true).AddComponent<LevelBarProgress>();
        bar.progressBar = Startup.Image(bar.transform, "Progress", Startup.Art("progress"));
        bar.currentLevelInt = Startup.Label(bar.transform, "CurrentLevel");
        bar.nextLevelInt = Startup.Label(bar.transform, "NextLevel");

        var levelUp = Startup.Label(canvas, "LevelUp");
        levelUp.gameObject.AddComponent<LevelUpComponent>().textField = levelUp;
        levelUp.gameObject.AddComponent<Animator>();
        ui.AddComponent<GameUIController>().levelUp = levelUp.gameObject;

        var sliders = ui.AddComponent<SlidersOpenGame>();
        // The cast holds because Startup.Image makes a UI object, which has a RectTransform.
        sliders.slideUp = (RectTransform)Startup.Image(canvas, "SlideUp", Startup.Art("slide_up")).transform;
        sliders.slideDown = (RectTransform)Startup.Image(canvas, "SlideDown", Startup.Art("slide_down")).transform;
        sliders.group = Startup.New("Fade", canvas, true).AddComponent<CanvasGroup>();
    }
}
