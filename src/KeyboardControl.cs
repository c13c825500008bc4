/*
 * Reads the Horizontal and Vertical axes each frame and reports only their signs, -1, 0 or 1,
 * through OnDelta.
 */
using UnityEngine;

public class KeyboardControl : AbstactControl
{
    void Update()
    {
        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");
        OnDelta(horizontal > 0 ? 1 : horizontal < 0 ? -1 : 0, vertical > 0 ? 1: vertical < 0 ? -1: 0);
    }
}
