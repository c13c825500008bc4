/*
 * Editor-created asset of tuning values; here LevelGenerator spaces cells by cellOffsetX and
 * cellOffsetY and drops rows below MinYFieldPosition, and FirstSetup reads isCheat.
 */
using UnityEngine;
using ru.melvanor.utils;
using UnityEngine.Purchasing;

[CreateAssetMenu(fileName = "GameSettings", menuName = "Game/Create GameSettings")]
public class GameSettings : ScriptableObject
{
    [Header("Game")]
    public float MinLineDeathPosition;
	public int MaxCombo;

	[Header("Control")]
	public float MaxYPosition;
    public Point StartPosition;

    [Header("Field Settings")]
    public float cellOffsetX;
    public float cellOffsetY;

    [Header("Map Settings")]
    public float MinYFieldPosition;

    [Header("Cheat")]
    public bool isCheat;
}
