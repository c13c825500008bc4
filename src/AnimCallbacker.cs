/*
 * Relays animation-event names to OnAnimCallback, which does nothing by default.
 */
using System;
using UnityEngine;

public class AnimCallbacker : MonoBehaviour
{

    public Action<string> OnAnimCallback = (string a) => { };
    public void OnCallback(string name)
    {
        OnAnimCallback(name);
    }
}
