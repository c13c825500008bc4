/*
 * Forwards pointer press and release on this UI element to the OnDown and OnUp actions. Both
 * default to no-ops, so invoking them without subscribers is harmless.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class EventButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Action OnDown = () => { };
    public Action OnUp = () => { };

    public void OnPointerDown(PointerEventData eventData)
    {
        OnDown();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        OnUp();
    }
}
