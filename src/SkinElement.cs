using System;
using UnityEngine;

[Serializable]
public class SkinElement
{
    public string Id;
    public Sprite skin;
    public Sprite disableSkin;

    public int CostSoft;
    public int CostGold;

    /// <summary>
    /// Premium: not sold for coins.
    /// </summary>
    public bool IsNotPurchase;

    /// <summary>
    /// Owned once the achievement reaches its count.
    /// </summary>
    public bool isAchievemtUnlock;
    public Achievement achievement;
    public string TextToUnlock;

    [NonSerialized] public bool isPurchased;
    [NonSerialized] public bool isSelected;

    public Sprite GetSkin()
    {
        return skin;
    }

    public Sprite GetDisableSkin()
    {
        return disableSkin;
    }
}
