using UnityEngine;
/// <summary>
/// Настройки Ad сабжей
/// </summary>
[CreateAssetMenu(fileName = "AdSettings", menuName = "Game/Ad/Settings")]
public class AdSettings : ScriptableObject
{
    /// <summary>
    /// Порог времени для последнего забега
    /// </summary>
    [Header("Порог времени для последнего забега")]
    public float TrasholdLastRun;

    /// <summary>
    /// Порог времени между последним просмотром рекламы
    /// </summary>
    [Header("Порог времени между последним просмотром рекламы")]
    public float TrasholdLastShow;

    /// <summary>
    /// Порог времени неактивности юзера
    /// </summary>
    [Header("Порог времени неактивности юзера")]
    public float TrasholdIdle;

    /// <summary>
    /// Отсрочка между кешированием Interstitial
    /// </summary>
    [Header("Отсрочка между кешированием Interstitial")]
    public float TrasholdInterstitial;

    /// <summary>
    /// Отсрочка между кешированием Reward
    /// </summary>
    [Header("Отсрочка между кешированием Reward")]
    public float TrasholdReward;
}
