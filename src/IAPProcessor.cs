/*
 * Keeps a saved flag per product under "Purchased_" plus the product id. A completed purchase
 * turns on the no-ads and auto-reward variables, grants every skin marked IsNotPurchase, reports
 * the product id to analytics, calls OnPurchase, and then opens the PurchasingComplete screen. A
 * failed purchase is only logged. StartupPrefabs.ConnectPurchase wires both handlers to the no-ads
 * buy button.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPProcessor : AbstractManager
{
    /// <summary>
    /// Prefix of each product's save key; product "noads" gives "Purchased_noads".
    /// </summary>
    const string prefix = "Purchased_";

    /// <summary>
    /// Starts as an empty handler, so the call in OnPurchaseComplete needs no null check.
    /// </summary>
    public Action<Product> OnPurchase = (a) => { };

    public override void OnInit() { }

    public static bool GetIsPurchasing(string productId)
    {
        return SaveSystem.Get<bool>(prefix + productId);
    }

    /// <summary>
    /// A paid no-ads purchase: ads off, free revivals, the premium skins.
    /// </summary>
    public void OnPurchaseComplete(Product product)
    {
        SaveSystem.Set<bool>(prefix + product.definition.id, true);

        BaseSingltone<NoAdsVariable>.Instance.Value = true;
        BaseSingltone<AutoRewardlVariable>.Instance.Value = true;

        var skinsAsset = Toolbox.Instance.GetSriptableObject<SkinsAsset>();
        // SkinsAsset.BuySkin saves an id only when it is not already owned, so completing the
        // purchase again adds no duplicates.
        foreach (var skin in skinsAsset.skins.Where(x => x.IsNotPurchase))
        {
            SkinsAsset.BuySkin(skin);
        }

        Toolbox.GetManager<AnalyticManager>().BuyItem(product.definition.id);
        OnPurchase(product);

        // Opened last, after the OnPurchase handlers have run.
        Toolbox.GetManager<WindowManager>().CreateScreen("PurchasingComplete", new ParamsSignal());
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("[IAP] Purchase " + product.definition.id + " failed: " + reason);
    }
}
