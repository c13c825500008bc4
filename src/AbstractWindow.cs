/*
 * Base for windows that get their data through SetParams and run the OnShow and OnHide hooks. Hide
 * also destroys the window's GameObject, so a hidden window cannot be shown again.
 */
using System;
using UnityEngine;

public abstract class AbstractWindow : MonoBehaviour
{
    public Action OnShow = () => { };
    public Action OnHide = () => { };

    public virtual void Init() { }

    public abstract void SetParams(ParamsSignal siganl);

    public virtual void Show()
    {
        OnShow.Invoke();
    }
    public virtual void Hide()
    {
        OnHide.Invoke();
        Destroy(gameObject);
    }
}
