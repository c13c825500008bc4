public static class SkinHandler
{
    /// <summary>
    /// Buys an unowned skin sold for coins when the balance covers its price, and takes the coins.
    /// </summary>
    /// <returns>Whether the skin was bought</returns>
    public static bool Buy(SkinElement skin)
    {
        if (skin.isPurchased || skin.IsNotPurchase || skin.isAchievemtUnlock)
        {
            return false;
        }

        var softCoins = BaseSingltone<SoftCoinsVariable>.Instance;
        var goldCoins = BaseSingltone<GoldCoinsVariable>.Instance;
        if (softCoins.Value < skin.CostSoft || goldCoins.Value < skin.CostGold)
        {
            return false;
        }

        softCoins.Value -= skin.CostSoft;
        goldCoins.Value -= skin.CostGold;
        SkinsAsset.BuySkin(skin);
        return true;
    }
}
