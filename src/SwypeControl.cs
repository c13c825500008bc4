/*
 * Turns a mouse or touch drag into one direction step per press, reported through OnDelta. A press
 * counts only if it starts strictly between minY and maxY in world space, and the control turns
 * itself off for group 3 or 4, where ArrowControl is shown.
 */
using UnityEngine;
using System;

public class SwypeControl : AbstactControl
{
    private Camera cam;
    private Vector3 mousePosition;

    public float minY;
    public float maxY;

    private bool isTouch = false;

    void Start() {
        cam = Camera.main;
        int value = MyGroupVariable.Instance.Value;

        if (value == 3 || value == 4) {
            enabled = false;
        }

    }

    void Update()
    {
        Vector3 mousePositionEnd = cam.ScreenToWorldPoint(Input.mousePosition);

        if (Input.GetMouseButtonDown(0))
        {
            mousePosition = mousePositionEnd;
            if(mousePositionEnd.y > minY && mousePositionEnd.y < maxY) {
                isTouch = true;
            }
        }

        if(Input.GetMouseButton(0) && isTouch)
        {
            float h = 0;
            float v = 0;
            float distance = Vector2.Distance(mousePosition, mousePositionEnd);

            // Fires once the drag passes 0.3 world units; the press is then spent until the next
            // one.
            if (distance > 0.3f || (Input.GetMouseButtonUp(0) && distance > 0.1f))
            {
                // Start minus current, so a drag to the right gives a negative x and h = 1; ties
                // go to the horizontal axis.
                Vector2 dist = mousePosition - mousePositionEnd;

                if (Math.Abs(dist.x) >= Math.Abs(dist.y))
                {
                    h = dist.x > 0 ? -1 : 1;
                }
                else
                {
                    v = dist.y > 0 ? -1 : 1;
                }


                OnDelta(h, v);
                isTouch = false;

            }
        }

        if(Input.GetMouseButtonUp(0)) {
            isTouch = false;
        }

    }
    
}
