/*
 * Survives scene loads and, once per second, writes to fpsText how many frames passed in the last
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class FPSCounter : MonoBehaviour
{
    public Text fpsText;
    private int count;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        StartCoroutine(FPS());
    }

    IEnumerator FPS()
    {
        // Each pass counts frames until Time.time moves past a one-second deadline. It then takes
        // one off the tally, shows it and starts again from zero.
        while (true)
        {
            var time = Time.time + 1f;
            while (Time.time <= time)
            {
                count++;
                yield return null;
            }
            count--;
            fpsText.text = "FPS: " + count;
            count = 0;
        }
    }
}
