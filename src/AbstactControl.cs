/*
 * Base for input controls that report horizontal and vertical steps through OnDelta, which does
 * nothing until assigned.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

public abstract class AbstactControl : MonoBehaviour
{
    public Action<float, float> OnDelta = (float a, float b) => { };
}
