/*
 * Build must run once before anything reads these fields: StartupAssets reads the cells, and
 * StartupScenes reads Windows, SkinCell and FPS. Every template is a child of one holder that is
 * never activated and is kept across scene loads, so templates stay inactive in the hierarchy
 * while their copies can run. Inside Build, effects are made before the objects that store them.
 * ConnectPurchase depends on the buy button made in BuildWindows.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The prefab templates, kept under an inactive holder so that they never run but their copies do:
/// a cell for each item kind, the effects, the FPS counter, a carousel cell and the windows.
/// </summary>
public static class StartupPrefabs
{
    /// <summary>
    /// Null until Build assigns them.
    /// </summary>
    public static GameObject EmptyCell, GroundCell, CristalCell, TrapCell, BombCell, LifeCell, TimeCell, StarCell;
    public static GameObject FireBall, Explosion, Splinters, SuperJump, FPS, SkinCell;
    /// <summary>
    /// Each Window call appends to this list, and each scene's WindowManager gets a copy of it.
    /// </summary>
    public static List<GameObject> Windows = new List<GameObject>();

    /// <summary>
    /// The parent of every template; it is set before the first Prefab call.
    /// </summary>
    static Transform holder;
    /// <summary>
    /// Set in BuildWindows and read by ConnectPurchase.
    /// </summary>
    static IAPButton noAdsBuy;

    public static void Build()
    {
        // A root from Startup.New stays inactive and Build never activates it.
        var go = Startup.New("Prefabs");
        Object.DontDestroyOnLoad(go);
        holder = go.transform;
        // Emptied so that a second Build does not append duplicate windows.
        Windows.Clear();

        // Explosion comes before FireBall, which stores it, and Splinters and FireBall come before
        // BuildCells, whose Cristal and Life cells store them.
        Explosion = Effect("Explosion");
        SuperJump = Effect("SuperJumpFX");
        Splinters = Effect("Splinters");
        // Splinters take 0.5 to reach the score position.
        Splinters.AddComponent<SplintersToScoreFX>().timeToPosition = 0.5f;
        FireBall = Prefab("FireBall");
        Startup.AddSprite(FireBall, "fireball");
        FireBall.AddComponent<FireBallFX>().FireBallExplosion = Explosion;

        BuildCells();
        // Built as a UI object, with the FPSCounter's Text on the same object.
        FPS = Prefab("FPSCounter", true);
        FPS.AddComponent<FPSCounter>().fpsText = FPS.AddComponent<Text>();
        SkinCell = BuildSkinCell();
        BuildWindows();
    }

    /// <summary>
    /// The no-ads screen's buy button reports to the IAPProcessor, as the Inspector would wire it.
    /// </summary>
    public static void ConnectPurchase(IAPProcessor iap)
    {
        noAdsBuy.onPurchaseComplete.AddListener(iap.OnPurchaseComplete);
        noAdsBuy.onPurchaseFailed.AddListener(iap.OnPurchaseFailed);
    }

    static GameObject Prefab(string name, bool ui = false)
    {
        // The template is a child, so Startup.New leaves it active itself but inactive through the
        // holder.
        return Startup.New(name, holder, ui);
    }

    static GameObject Effect(string name)
    {
        var go = Prefab(name);
        Startup.AddSprite(go, name);
        go.AddComponent<Animator>();
        return go;
    }

    /// <summary>
    /// An effect child, inactive until played; its clip ends with the OnCallback event.
    /// </summary>
    static AnimCallbacker EndingEffect(Transform parent, string name)
    {
        // Explicitly set inactive at the end, so in a copy under an active parent the effect still
        // stays hidden until it is played.
        var go = Startup.New(name, parent);
        Startup.AddSprite(go, name);
        // The clip event calls OnCallback with "end" at 0.3 seconds.
        go.AddComponent<Animator>().events.Add(new AnimationEvent { functionName = "OnCallback", stringParameter = "end", time = 0.3f });
        var callbacker = go.AddComponent<AnimCallbacker>();
        go.SetActive(false);
        return callbacker;
    }

    static void BuildCells()
    {
        // A bare object with no CellHandler, tile or item, unlike the cells made by Cell.
        EmptyCell = Prefab("Cell_Empty");
        // No item callback, so the ground cell has only its tile and CellObject stays unset.
        GroundCell = Cell("Ground", null);

        CristalCell = Cell("Cristal", item =>
        {
            var cristal = item.AddComponent<CristalHandler>();
            // The destroy effect is a child of the crystal item, so every copy has its own.
            cristal.destroyFx = EndingEffect(item.transform, "CristalFX").gameObject;
            cristal.splinters = Splinters;
            // Three sprite variants for the crystal.
            cristal.spriteVariants = new[] { Startup.Art("cristal_blue"), Startup.Art("cristal_green"), Startup.Art("cristal_red") };
            return cristal;
        });
        TrapCell = Cell("Trap", item => item.AddComponent<TrapHandler>());
        BombCell = Cell("Bomb", item =>
        {
            var bomb = item.AddComponent<BombHandler>();
            // The bomb's anim is the effect's GameObject and animCallbacker is a component on that
            // same object.
            bomb.animCallbacker = EndingEffect(item.transform, "BombFX");
            bomb.anim = bomb.animCallbacker.gameObject;
            return bomb;
        });
        LifeCell = Cell("Life", item =>
        {
            var life = item.AddComponent<LiveHandler>();
            life.fireBallPrefab = FireBall;
            return life;
        });
        TimeCell = Cell("Time", item => item.AddComponent<TimeHandler>());
        StarCell = Cell("Star", item => item.AddComponent<StarHandler>());
    }

    /// <summary>
    /// A cell: its ground tile, and the item on it as a child.
    /// </summary>
    static GameObject Cell(string kind, System.Func<GameObject, AbstractCell> addItem)
    {
        var go = Prefab("Cell_" + kind);
        var cell = go.AddComponent<CellHandler>();
        // A Tile child whose renderer uses the sprite "tile" becomes backgroundSprite.
        cell.backgroundSprite = Startup.AddSprite(Startup.New("Tile", go.transform), "tile");
        if (addItem != null)
        {
            // The item is a child named after the kind, with its sprite name in lower case, e.g.
            // "Cristal" gives "cristal".
            var item = Startup.New(kind, go.transform);
            Startup.AddSprite(item, kind.ToLower());
            // The component returned by the callback becomes the cell's CellObject.
            cell.CellObject = addItem(item);
        }
        return go;
    }

    static GameObject BuildSkinCell()
    {
        var go = Prefab("SkinCell", true);
        var cell = go.AddComponent<ScrollbarViewCell>();
        cell.animator = go.AddComponent<Animator>();
        cell.shadowSkin = Startup.Image(go.transform, "Shadow", null);
        cell.skinImage = Startup.Image(go.transform, "Skin", null);
        cell.selectedSkinImage = Startup.Image(go.transform, "Selected", Startup.Art("selected"));
        cell.button = Startup.Button(go.transform, "SkinButton");
        // Startup.Button puts the label on the button's own object, so the text is read from
        // there.
        cell.btnText = cell.button.GetComponent<TextMeshProUGUI>();
        cell.coinsImage = Startup.Image(go.transform, "Coin", null);
        cell.achText = Startup.Label(go.transform, "Unlock");
        cell.normalBtnSprite = Startup.Art("button_normal");
        cell.disableBtnSprite = Startup.Art("button_disabled");
        cell.selectBtnSprite = Startup.Art("button_select");
        cell.softCoinsIcon = Startup.Art("coin_soft");
        cell.goldCoinsIcon = Startup.Art("coin_gold");
        return go;
    }

    /// <summary>
    /// Window object names are the names screens are opened by, such as "PurchasingComplete" in
    /// IAPProcessor and "NoAds" in StartupScenes.
    /// </summary>
    static GameObject Window(string name)
    {
        var go = Prefab(name, true);
        Windows.Add(go);
        return go;
    }

    static void BuildWindows()
    {
        var gameOver = Window("GameOver").AddComponent<ScreenGameOver>();
        var t = gameOver.transform;
        // timeToAds is set to 5.
        gameOver.timeToAds = 5;
        gameOver.Title = Startup.Label(t, "Title");
        gameOver.subTitle = Startup.Label(t, "SubTitle");
        gameOver.scoreText = Startup.Label(t, "Score");
        gameOver.scoreRecordText = Startup.Label(t, "Best");
        // Revive and Replay get localised labels; Exit gets no locID, so its label stays empty.
        gameOver.continueBtn = Startup.Button(t, "Revive", "Revive");
        gameOver.progressbarAds = Startup.Image(t, "AdTimer", Startup.Art("timer"));
        gameOver.replayBtn = Startup.Button(t, "Replay", "Replay");
        gameOver.exitBtn = Startup.Button(t, "Exit");
        // EscapeEventButton is added to the exit, close and cancel buttons of these windows.
        gameOver.exitBtn.gameObject.AddComponent<EscapeEventButton>();

        var preloader = Window("AdsPreloader").AddComponent<ModalAdsPreloader>();
        preloader.textField = Startup.Label(preloader.transform, "Text");
        preloader.closeBtn = Startup.Button(preloader.transform, "Close", "Close");

        // Three windows of the same kind, differing only in name and button labels.
        ModalWindow("Policy", "Accept", "Refuse");
        ModalWindow("YesNo", "Yes", "No");
        // Ok has no second button, so its noBtn stays unset.
        ModalWindow("Ok", "OK", null);

        var noAds = Window("NoAds").AddComponent<ScreenNoAds>();
        t = noAds.transform;
        noAds.itemlabel1 = Startup.Label(t, "Item1");
        noAds.itemlabel2 = Startup.Label(t, "Item2");
        noAds.itemlabel3 = Startup.Label(t, "Item3");
        var buy = Startup.Button(t, "BuyNoAds", "Buy");
        // The product id "noads" is what IAPProcessor saves as "Purchased_noads" when the purchase
        // completes.
        noAdsBuy = buy.gameObject.AddComponent<IAPButton>();
        noAdsBuy.productId = "noads";
        noAds.closeBtn = Startup.Button(t, "Close");
        noAds.closeBtn.gameObject.AddComponent<EscapeEventButton>();

        var complete = Window("PurchasingComplete").AddComponent<ScreenPurchasingComplete>();
        t = complete.transform;
        complete.title = Startup.Label(t, "Title");
        complete.description = Startup.Label(t, "Description");
        complete.itemlabel1 = Startup.Label(t, "Item1");
        complete.itemlabel2 = Startup.Label(t, "Item2");
        complete.itemlabel3 = Startup.Label(t, "Item3");
        complete.closeBtn = Startup.Button(t, "Close");
        complete.btnLabel = complete.closeBtn.GetComponent<TextMeshProUGUI>();
        complete.closeBtn.gameObject.AddComponent<EscapeEventButton>();

        var notice = Window("NoticeUnlockSkin").AddComponent<ModalNoticeUnlockSkin>();
        t = notice.transform;
        notice.title = Startup.Label(t, "Title");
        notice.skinImage = Startup.Image(t, "Skin", null);
        notice.btnUse = Startup.Button(t, "Use");
        notice.text = notice.btnUse.GetComponent<TextMeshProUGUI>();
        // The coin icon is a child of the Use button.
        notice.coinsImage = Startup.Image(notice.btnUse.transform, "Coin", Startup.Art("coin_soft"));
        notice.btnCancel = Startup.Button(t, "Cancel");
        notice.cancelLabel = notice.btnCancel.GetComponent<TextMeshProUGUI>();
        notice.btnCancel.gameObject.AddComponent<EscapeEventButton>();
    }

    static void ModalWindow(string name, string yes, string no)
    {
        var window = Window(name).AddComponent<ModalWindow>();
        window.text = Startup.Label(window.transform, "Text");
        window.yesBtn = Startup.Button(window.transform, yes, yes);
        if (no != null)
        {
            // The no button is made only when a label is given.
            window.noBtn = Startup.Button(window.transform, no, no);
        }
    }
}
