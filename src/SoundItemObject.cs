/*
 * A named sound group. SoundManager matches Name ignoring case and picks one of Items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class SoundItemObject
{
    public string Name;
    public List<SoundItem> Items;
}
