/*
 * Holds the list of skins and saves the owned skin ids as one list under "PurchasedSkins".
 * UpdateInfo recomputes each skin's runtime isPurchased and isSelected flags from that list and
 * from CurrentSkinVariable. The static BuySkin overloads add one id and save it, so IAPProcessor
 * and SkinHandler can grant skins without an asset instance.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SkinsAsset", menuName = "Game/SkinsAsset")]
public class SkinsAsset : ScriptableObject
{
    const string purchasedKey = "PurchasedSkins";

    public List<SkinElement> skins;

    /// <summary>
    /// Reads which skins are owned and equipped; an achievement skin becomes owned once its achievement reaches its count.
    /// </summary>
    public void UpdateInfo()
    {
        var purchased = GetPurchased();
        foreach (var skin in skins)
        {
            if (skin.isAchievemtUnlock && !purchased.Contains(skin.Id)
                && AchievementHandler.GetAchievemnt(skin.achievement.type) >= skin.achievement.count)
            {
                // Saves at once. The id is also added to the local list, because BuySkin reads and
                // saves its own copy of the list.
                BuySkin(skin.Id);
                purchased.Add(skin.Id);
            }

            // These flags are not serialized, so they are only right after UpdateInfo has run.
            skin.isPurchased = purchased.Contains(skin.Id);
            skin.isSelected = skin.Id == CurrentSkinVariable.Instance.Value;
        }
    }

    public void SetCurrentSkin(SkinElement skin)
    {
        CurrentSkinVariable.Instance.Value = skin.Id;
    }

    public static void BuySkin(SkinElement skin)
    {
        BuySkin(skin.Id);
        skin.isPurchased = true;
    }

    public static void BuySkin(string id)
    {
        var purchased = GetPurchased();
        // An id that is already owned causes no save.
        if (!purchased.Contains(id))
        {
            purchased.Add(id);
            SaveSystem.Set<List<string>>(purchasedKey, purchased);
        }
    }

    static List<string> GetPurchased()
    {
        // When nothing has been saved yet, this gives an empty list.
        return SaveSystem.Get<List<string>>(purchasedKey) ?? new List<string>();
    }
}
