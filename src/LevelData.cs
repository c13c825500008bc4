/*
 * Shared state for one run. It holds reactive flags for start, pause, continue and revival, the
 * current level and distance counters, and action hooks that other classes invoke or subscribe to.
 * It also keeps the start and end times and the extra player speed.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelData
{
    public ReactProperty<bool> IsStarted;
    public ReactProperty<bool> IsPause;
    public ReactProperty<bool> IsContinue;
    public ReactProperty<bool> IsRevival;

    public ReactProperty<LevelSettings> CurrentLevel;
    public ReactProperty<int> NumLevel;    
    public ReactProperty<int> CurrentPlayerDistance;
    public ReactProperty<int> MaxPlayerDistance;
    /// <summary>
    /// Each hook starts as an empty lambda, so invoking it before anyone subscribes does nothing
    /// instead of throwing.
    /// </summary>
    public System.Action OnSkipLevel = () => { };
    public System.Action OnRestartLevel = () => { };
    public System.Action OnRescueLevel = () => { };
    public System.Action<int> OnChangeLevel = (a) => { };
    public System.Action OnExitGame = () => { };
    public float StartTimeLevel;
    public float EndTimeLevel;
    public float AddSpeedPlayer;

    public LevelData()
    {
        IsStarted = new ReactProperty<bool>();
        IsPause = new ReactProperty<bool>();
        IsContinue = new ReactProperty<bool>();
        CurrentLevel = new ReactProperty<LevelSettings>();
        NumLevel = new ReactProperty<int>();
        CurrentPlayerDistance = new ReactProperty<int>();
        MaxPlayerDistance = new ReactProperty<int>();

        // The Where predicate on IsRevival uses the same condition that LevelDataHandler
        // recomputes: more than 10 distance and no continue used yet.
        IsRevival = new ReactProperty<bool> { }.Where((x) => MaxPlayerDistance.Value > 10 && !IsContinue.Value);
    }
}
