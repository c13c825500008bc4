/*
 * Asset listing the named sound groups that SoundManager looks up by name.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "SoundAsset", menuName = "Game/SoundAsset")]
public class SoundAsset : ScriptableObject
{
    public List<SoundItemObject> items;
}
