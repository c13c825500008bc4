/*
 * A base component for installers, which build the shared containers list in Init and add objects
 * to it through AddInstBind.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractInstaller : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before AddInstBind is called; GameInstaller does this at the start of Init.
    /// </summary>
    public List<object> containers;

    public abstract void Init();

    public void AddInstBind(object bind)
    {
        containers.Add(bind);
    }
}
