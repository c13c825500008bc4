/*
 * One playable variant of a sound: its clip, loop flag and optional volume and pitch ranges. It
 * also has a 0–100 weight, exposed as ReturnChance for RandomChance.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundItem : IRandom
{
    public AudioClip clip;
    public bool isLoop;
    public bool isRandomVolume;
    public float minRandomVolume;
    public float maxRandomVolume;
    public bool isRandomPitch;
    public float minRandomPitch;
    public float maxRandomPitch;

    [Range(0f, 100f)]
    public float Chance = 100;
    public float ReturnChance { get => Chance; set => Chance = value; }
}
