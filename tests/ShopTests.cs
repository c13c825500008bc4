/*
 * Tests of the skin carousel, the new-skin notices and the no-ads purchase. Launch sets coins, the
 * best level and an equipped skin on a first launch, then relaunches so the menu opens on that
 * save. The helpers below read the visible cells and tap them by skin Id. Purchases go to
 * StandInStore.Current: without a change it declines, and PaidStore makes it approve.
 */
using System.Linq;
using AppodealAds.Unity.Api;
using EngineStandIn;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI.Extensions;
using Xunit;

public class ShopTests
{
    class PaidStore : IStandInStore
    {
        /// <summary>
        /// Approves every payment, so a test can reach the granted-purchase path.
        /// </summary>
        public bool Pay(Product product) => true;
    }

    /// <summary>A second launch on saved progress: coins, the best level reached, an owned and equipped skin.</summary>
    static void Launch(int coins, int level = 0, string skin = null)
    {
        Play.StartAccepted();
        BaseSingltone<SoftCoinsVariable>.Instance.Value = coins;
        AchievementHandler.SetValue(AchievementType.ReachLevel, level);
        if (skin != null)
        {
            SkinsAsset.BuySkin(skin);
            BaseSingltone<CurrentSkinVariable>.Instance.Value = skin;
        }
        Play.Relaunch();
        // The wait lets the carousel and any notice windows settle before the test reads them.
        Driver.Wait(0.5f);
    }

    static string[] Shown()
    {
        var skins = Driver.Find("Skins").transform;
        // Only active children count, so this returns the skins in the carousel's visible window,
        // left to right.
        return Enumerable.Range(0, skins.childCount).Select(skins.GetChild).Where(t => t.gameObject.activeSelf)
            .Select(t => t.GetComponent<ScrollbarViewCell>().skin.Id).ToArray();
    }

    static int Centre() => Play.Find<ScrollPositionController>("Skins").GetIndexPosition();

    /// <summary>
    /// Returns the first active cell that shows this skin. First throws if no visible cell shows
    /// it.
    /// </summary>
    static ScrollbarViewCell Cell(string id) => Runtime.AllObjects().Where(o => o.activeInHierarchy)
        .Select(o => o.GetComponent<ScrollbarViewCell>()).First(c => c != null && c.skin.Id == id);

    /// <summary>Taps the button of the cell that shows that skin.</summary>
    static void Tap(string id)
    {
        var buttons = Runtime.AllObjects().Where(o => o.activeInHierarchy && o.name == "SkinButton").ToList();
        // Buttons are addressed as "SkinButton#n", with n counted from 1 in the order AllObjects
        // returns them, hence the + 1.
        Driver.Click("SkinButton#" + (buttons.FindIndex(b => b.transform.parent.GetComponent<ScrollbarViewCell>().skin.Id == id) + 1));
    }

    static string Sprite(UnityEngine.UI.Image image) => image.sprite.name;

    [Fact]
    public void Carousel_lists_the_skins_at_the_equipped_one_and_a_drag_the_arrows_and_a_tap_scroll_it()
    {
        Launch(0, skin: "Star");
        // The equipped Star is centred at index 2, with two skins on each side.
        Assert.Equal(new[] { "Ball", "Cube", "Star", "Diamond", "Crown" }, Shown());

        Driver.Drag("Skins", -270);
        Driver.Wait(0.5f);
        // A drag of 270 to the left moves the centre one skin to the right, to index 3.
        Assert.Equal(3, Centre());
        Driver.Click("SkinRight");
        Driver.Wait(0.5f);
        Assert.Equal(4, Centre());
        Driver.Click("SkinLeft");
        Driver.Wait(0.5f);
        Assert.Equal(3, Centre());
        Tap("Cube");
        Driver.Wait(0.5f);
        Assert.Equal(1, Centre());
        // Tapping Cube centres it at index 1, which brings "Premium" into view before "Ball".
        Assert.Equal(new[] { "Premium", "Ball", "Cube", "Star", "Diamond" }, Shown());

        // Several scrolls happen above, yet only one "skins_scroll" event is expected.
        Assert.Single(AppMetrica.Events, "skins_scroll");
        Play.NoExceptions();
    }

    [Fact]
    public void A_priced_skin_is_bought_an_owned_one_selected_and_an_achievement_one_owned_once_reached_across_a_restart()
    {
        Launch(60);
        Driver.Click("Cancel");
        var cube = Cell("Cube");
        // With 60 coins, Cube's price of 50 is affordable: normal button with a coin icon. Star's
        // button shows as disabled, and Crown shows its unlock text with no button.
        Assert.Equal("50", cube.btnText.text);
        Assert.Equal("button_normal", Sprite(cube.button.image));
        Assert.True(cube.coinsImage.gameObject.activeSelf);
        Assert.Equal("button_disabled", Sprite(Cell("Star").button.image));
        Assert.Equal("Reach level 3 to unlock", Cell("Crown").achText.text);
        Assert.False(Cell("Crown").button.gameObject.activeSelf);

        Tap("Cube");
        // Buying Cube takes 50 from 60, leaves 10, and equips it at once.
        Assert.Equal(10, BaseSingltone<SoftCoinsVariable>.Instance.Value);
        Assert.Equal("Cube", BaseSingltone<CurrentSkinVariable>.Instance.Value);
        Assert.True(Cell("Cube").selectedSkinImage.gameObject.activeSelf);
        // Only the "skin_" events are compared: one buy and then one select.
        Assert.Equal(new[] { "skin_buy", "skin_select" }, AppMetrica.Events.Where(e => e.StartsWith("skin_")));
        Assert.Contains("[Audio] play BuySkin", Runtime.Log);
        Assert.Equal("Select", Cell("Ball").btnText.text);
        Tap("Ball");
        Assert.Equal("Ball", BaseSingltone<CurrentSkinVariable>.Instance.Value);

        // A ReachLevel value of 2 is enough for Crown, whose label reads "Reach level 3", once the
        // relaunch loads it.
        AchievementHandler.SetValue(AchievementType.ReachLevel, 2);
        Play.Relaunch();
        Driver.Wait(0.5f);
        Assert.Equal("10", Play.Find<TMPro.TextMeshProUGUI>("Coins/Value").text);
        Assert.True(Cell("Ball").selectedSkinImage.gameObject.activeSelf);
        Assert.Equal("Select", Cell("Cube").btnText.text);
        Assert.Equal("Select", Cell("Crown").btnText.text);
        Assert.False(Cell("Crown").achText.gameObject.activeSelf);
        Play.NoExceptions();
    }

    [Fact]
    public void A_tap_on_the_premium_skin_not_yet_owned_opens_the_NoAds_screen()
    {
        Launch(0);
        Tap("Premium");

        Assert.NotNull(Driver.Find("NoAds(Clone)"));
        // The tap only opens the NoAds screen; the premium skin stays unowned.
        Assert.False(Cell("Premium").skin.isPurchased);
        Play.NoExceptions();
    }

    [Fact]
    public void The_loader_notices_one_skin_at_a_time_once_each_and_its_button_buys_or_equips_and_scrolls_there()
    {
        Launch(200, level: 2);
        // With 200 coins and level 2, the first notice offers Cube for coins.
        Assert.Equal("skin_Cube", Sprite(Play.Find<UnityEngine.UI.Image>("NoticeUnlockSkin(Clone)/Skin")));
        Assert.Equal("NEW SKIN AVAILABLE", Play.Find<TMPro.TextMeshProUGUI>("NoticeUnlockSkin(Clone)/Title").text);
        Driver.Click("Use");
        Driver.Wait(0.5f);
        // Use pays 50 of the 200, equips Cube and scrolls to index 1.
        Assert.Equal(150, BaseSingltone<SoftCoinsVariable>.Instance.Value);
        Assert.Equal("Cube", BaseSingltone<CurrentSkinVariable>.Instance.Value);
        Assert.Equal(1, Centre());

        Assert.Equal("skin_Star", Sprite(Play.Find<UnityEngine.UI.Image>("NoticeUnlockSkin(Clone)/Skin")));
        Driver.Click("Cancel");
        Driver.Frames(2);
        // After Cancel on Star, the next notice, two frames later, is Crown, titled as unlocked
        // instead of available.
        Assert.Equal("NEW SKIN UNLOCKED", Play.Find<TMPro.TextMeshProUGUI>("NoticeUnlockSkin(Clone)/Title").text);
        Assert.Equal("skin_Crown", Sprite(Play.Find<UnityEngine.UI.Image>("NoticeUnlockSkin(Clone)/Skin")));
        Driver.Click("Use");
        Driver.Wait(0.5f);
        Assert.Equal("Crown", BaseSingltone<CurrentSkinVariable>.Instance.Value);
        Assert.Equal(4, Centre());
        // Each notice is shown once, and a relaunch brings none of them back.
        Assert.Null(Driver.Find("NoticeUnlockSkin(Clone)"));

        Play.Relaunch();
        Driver.Wait(0.5f);
        Assert.Null(Driver.Find("NoticeUnlockSkin(Clone)"));
        Play.NoExceptions();
    }

    [Fact]
    public void The_NoAds_screen_hides_the_banner_while_open_and_an_unpaid_purchase_grants_nothing()
    {
        Launch(0);
        Assert.True(Appodeal.IsBannerShown);
        Driver.Click("NoAds");
        // Opening the NoAds screen hides the banner until the screen closes.
        Assert.False(Appodeal.IsBannerShown);

        Driver.Click("BuyNoAds");
        // The default store declines, so nothing is granted and no "buy_item" is logged.
        Assert.Contains("[IAP] Purchase noads failed: PaymentDeclined", Runtime.Log);
        Assert.False(BaseSingltone<NoAdsVariable>.Instance.Value);
        Assert.False(BaseSingltone<AutoRewardlVariable>.Instance.Value);
        Assert.False(Cell("Premium").skin.isPurchased);
        Assert.DoesNotContain("buy_item", AppMetrica.Events);

        // Escape closes the screen, and the banner comes back.
        Driver.Key(KeyCode.Escape);
        Assert.Null(Driver.Find("NoAds(Clone)"));
        Assert.True(Appodeal.IsBannerShown);
        Play.NoExceptions();
    }

    [Fact]
    public void A_paid_no_ads_purchase_turns_ads_off_frees_revivals_owns_the_premium_skin_and_says_so()
    {
        Launch(0);
        StandInStore.Current = new PaidStore();
        Driver.Click("NoAds");
        Driver.Click("BuyNoAds");

        Assert.True(BaseSingltone<NoAdsVariable>.Instance.Value);
        Assert.True(BaseSingltone<AutoRewardlVariable>.Instance.Value);
        Assert.Equal("Select", Cell("Premium").btnText.text);
        Assert.Contains("buy_item", AppMetrica.Events);
        Assert.Contains(AppEventName.Purchased, FB.LoggedEvents);
        // A paid purchase closes the NoAds screen and opens a completion window. It also owns the
        // premium skin and keeps the banner hidden.
        Assert.Null(Driver.Find("NoAds(Clone)"));
        Assert.NotNull(Driver.Find("PurchasingComplete(Clone)"));
        Assert.False(Appodeal.IsBannerShown);
        Play.NoExceptions();
    }
}
