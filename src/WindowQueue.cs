/*
 * A serializable pairing of a window prefab with the ParamsSignal it is opened with.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class WindowQueue
{
    public GameObject prafab;
    public ParamsSignal paramsModal;

    public WindowQueue(GameObject prefab, ParamsSignal paramsModal)
    {
        this.prafab = prefab;
        this.paramsModal = paramsModal;
    }
}
