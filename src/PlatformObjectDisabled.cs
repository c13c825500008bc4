/*
 * In Awake, deactivates its GameObject unless Application.platform is one of the listed platforms.
 * An empty list always deactivates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class PlatformObjectDisabled : MonoBehaviour
{
    [Header("Объект выключится если не соответствует текущей платформе")]
    public List<RuntimePlatform> platforms;

    private void Awake()
    {
        if (platforms.Count(x => x == Application.platform) == 0)
        {
            gameObject.SetActive(false);
        }
    }
}
