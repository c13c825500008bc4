/*
 * Settings for one item type that can fill a field cell: its prefab, its pick weight exposed as
 * ReturnChance, and a per-line cooldown.
 */
using UnityEngine;
using System;

[Serializable]
public class ItemGenerator : IRandom
{
    public string Name;
    public ItemTypeGenerator Type;
    [Range(0, 100f)]
    public float PercentChance;
    [Tooltip("Ограничение в N клеток на создание (0 - без ограничений)")]
    public int NoGenerationLineCountMax;
    /// <summary>
    /// Runtime cooldown; while it is above 0 the item cannot be picked.
    /// </summary>
    public int NoGenerationLineCount;
    public GameObject Prefab;
    public bool IsDefault;
    public bool IsEmpty;

    public float ReturnChance {
        get { return PercentChance; }
    }
}
