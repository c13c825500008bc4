/*
 * Each LateUpdate sets the sprite's sortingOrder to its screen position, x plus y in pixels, so
 * sprites further up and to the right draw on top.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SortingSprite : MonoBehaviour
{
    public bool flip;

    SpriteRenderer spr;
    Camera cam;

    void Awake()
    {
        spr = GetComponent<SpriteRenderer>();
        cam = Camera.main;
    }

    void LateUpdate()
    {
        if (spr != null)
        {
            var pos = cam.WorldToScreenPoint(transform.position);
            int number = (int)pos.y + (int)pos.x;

            if (flip)
            {
                // Screen point (300, 500) gives 800. Flipped on a 1920-pixel-high screen, that
                // becomes 1120.
                number = Screen.height - number;
            }

            spr.sortingOrder = number;
        }
    }
}
