/*
 * Plays the opening animation over half a second. As t falls from 1 to 0, the two panels slide
 * apart to (1 - t) * 500 units. In the second half the group alpha fades as 2t, so t 0.25 gives
 * alpha 0.5.
 */
using System.Collections;
using UnityEngine;

public class SlidersOpenGame : MonoBehaviour
{
    public RectTransform slideUp;
    public RectTransform slideDown;
    public CanvasGroup group;

    void Start()
    {
        StartCoroutine(Anim());
    }   

    IEnumerator Anim()
    {
        float alfaTime = .5f;
        float alfaNewTime = Time.time + alfaTime;
        float t = 1;

        do
        {
            t = (alfaNewTime - Time.time) / alfaTime;

            if (t < 0.5f)
            {
                group.alpha = t * 2;
            }

            Vector2 delta = new Vector2(0, (1 - t) * 500f);
            slideUp.anchoredPosition = delta;
            slideDown.anchoredPosition = -delta;

            yield return null;
        } while (t >= 0);

    }
}
