/*
 * Level asset made from the "Game/Create Level" menu, holding level number, sprites, generation
 * widths, speed, finishing distance, items and an endless flag.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "Level", menuName = "Game/Create Level")]
public class LevelSettings : ScriptableObject
{
    [Header("Заголовок")]
    public string Name;
    public int NumLevel;

    [Header("Графика")]
    public Sprite BackgroundImage;
    public Sprite GroundTileImage;

    [Header("Настройка генерации")]
    public int MinWidth;
    public int MaxWidth;

    [Header("Настройка уровня")]
    public float Speed;
    /// <summary>
    /// LevelLogic moves on once CurrentPlayerDistance reaches this value, unless EndlessLevel is
    /// set.
    /// </summary>
    public int Distance;

    [Header("Предметы уровня")]
    public ItemsGeneratorAsset Items;

    [Header("Бесконечный уровень")]
    public bool EndlessLevel;
}
