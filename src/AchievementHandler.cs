/*
 * Stores one integer counter per achievement type in SaveSystem under a key made of a prefix and
 * the enum name, such as "Achievement_ReachLevel". Callers can overwrite the value, add to it, or
 * only raise it.
 */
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
    StartGamePeriod,
    ReachLevel,
    CollectLife,
    CollectBomb,
    CollectStar
}

[System.Serializable]
public class Achievement
{
    public AchievementType type;
    public int count;
}

public static class AchievementHandler
{
    const string prefix = "Achievement_";

    public static int GetAchievemnt(AchievementType type)
    {
        return SaveSystem.Get<int>(prefix + type);
    }

    public static void SetValue(AchievementType type, int value)
    {
        SaveSystem.Set<int>(prefix + type, value);
    }

    /// <summary>
    /// Reads the stored value, adds to it and writes the result back, so a negative value lowers
    /// the counter.
    /// </summary>
    public static void AddToAchievement(AchievementType type, int value)
    {
        SetValue(type, GetAchievemnt(type) + value);
    }

    /// <summary>
    /// Keeps a running maximum: with 5 stored, a value of 3 keeps 5 and a value of 8 stores 8.
    /// </summary>
    public static void SetMaxValueAchievemnt(AchievementType type, int value)
    {
        if (value > GetAchievemnt(type))
        {
            SetValue(type, value);
        }
    }
}
