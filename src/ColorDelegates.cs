/*
 * Defines UnityEvent subclasses: a serializable one that passes a Color, and a non-serializable
 * one that passes three floats.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable] public class ColorChangedEvent : UnityEvent<Color> {}
public class HSVChangedEvent : UnityEvent<float,float,float> {}
