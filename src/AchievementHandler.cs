using System;
using UnityEngine;

public enum AchievementType {
    NoSeven,
    NoThirty,
    JumpFromHeight,
    KillingSharks,
    FoodCount,
    TheForceGold,
    TheForceDiamond,
    StartGamePeriod
}

[System.Serializable]
public class Achievement
{
    public AchievementType type;
    public int count;
}
