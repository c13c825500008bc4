/*
 * Checks several rules of the game, some without opening the menu. They cover ReactProperty,
 * AdManager delivering network events, SaveSystem keeping values, and SkinHandler buying skins.
 * The SaveSystem and SkinHandler tests call only Play.Reset, so the singletons and the save they
 * use start empty.
 */
using System.Collections.Generic;
using System.Linq;
using AppodealAds.Unity.Api;
using EngineStandIn;
using Xunit;

public class RulesTests
{
    [Fact]
    public void ReactProperty_gives_a_new_handler_the_current_value_and_ignores_a_set_that_fails_Where()
    {
        var health = new HealthData();
        int seen = -1;
        health.DeathLinePosition.OnChange += value => seen = value;
        // Subscribing calls the handler at once with the current value, 0, so seen changes before
        // any set.
        Assert.Equal(0, seen);

        health.ChageDeathPosition(-1);
        // -1 fails the property's Where filter, so the value stays 0, and seen is checked only
        // after a valid set of 2.
        Assert.Equal(0, health.DeathLinePosition.Value);

        health.ChageDeathPosition(2);
        Assert.Equal(2, seen);
    }

    [Fact]
    public void AdManager_relays_a_network_event_once_on_the_next_frame_past_a_throwing_listener()
    {
        Play.StartAccepted();
        var adManager = Toolbox.Instance.GetComponent<AdManager>();
        var appodeal = Play.Private<AppodealNetwork>(adManager, "appodeal");
        // The throwing listener is added first; the CLOSE listener must still get its event, and
        // the error is logged.
        adManager.dispatcher.addChangeListener(AdChangeType.SHOW, change => throw new System.InvalidOperationException());
        var closed = new List<AdType>();
        adManager.dispatcher.addChangeListener(AdChangeType.CLOSE, change => closed.Add(change.adType));

        appodeal.onInterstitialShown();
        appodeal.onInterstitialClosed();
        // Nothing is delivered while the callbacks run; it all comes on a later frame.
        Assert.Empty(closed);

        Driver.Frames(2);
        Assert.Equal(new[] { AdType.INTERSTITIAL }, closed);
        Assert.Single(AppMetrica.Events, "Interstitial_video_finish");
        Assert.Contains("[AdManager] Eror Dispatcher Send", Runtime.Log);
    }

    [Fact]
    public void SaveSystem_keeps_a_value_through_PlayerPrefs()
    {
        Play.Reset();
        SaveSystem.Set<List<int>>("Scores", new List<int> { 3, 5 });

        // Restart clears isInit, so Get must load the list again from PlayerPrefs.
        Play.Restart();
        Assert.Equal(new List<int> { 3, 5 }, SaveSystem.Get<List<int>>("Scores"));
    }

    [Fact]
    public void SkinHandler_buys_only_an_unowned_coin_skin_the_balance_covers_and_takes_the_coins()
    {
        Play.Reset();
        var coins = BaseSingltone<SoftCoinsVariable>.Instance;
        coins.Value = 100;

        Assert.False(SkinHandler.Buy(new SkinElement { Id = "Owned", CostSoft = 10, isPurchased = true }));
        Assert.False(SkinHandler.Buy(new SkinElement { Id = "Premium", IsNotPurchase = true }));
        Assert.False(SkinHandler.Buy(new SkinElement { Id = "Crown", isAchievemtUnlock = true, achievement = new Achievement() }));
        var dear = new SkinElement { Id = "Dear", CostSoft = 150 };
        Assert.False(SkinHandler.Buy(dear));
        // Four refusals: owned, purchase-only, achievement-unlocked, and 150 against a balance of
        // 100. None of them spent coins.
        Assert.Equal(100, coins.Value);

        var cube = new SkinElement { Id = "Cube", CostSoft = 60 };
        Assert.True(SkinHandler.Buy(cube));
        // 100 - 60 = 40 coins left.
        Assert.Equal(40, coins.Value);
        Assert.True(cube.isPurchased);
        var asset = UnityEngine.ScriptableObject.CreateInstance<SkinsAsset>();
        asset.skins = new List<SkinElement> { new SkinElement { Id = "Cube" }, new SkinElement { Id = "Dear" } };
        // UpdateInfo marks skins owned by Id, so the new "Cube" entry counts as bought and "Dear"
        // does not.
        asset.UpdateInfo();
        Assert.True(asset.skins[0].isPurchased);
        Assert.False(asset.skins[1].isPurchased);
    }
}
