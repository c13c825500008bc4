/*
 * A UI element that exposes its GameObject and takes its settings as a ParamsSignal.
 */
using UnityEngine;

public interface IWidget
{
    GameObject gameObject { get; }

    void SetParam(ParamsSignal param);
}
