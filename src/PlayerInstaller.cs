/*
 * Registers each listed MonoBehaviour as an instance binding, and each Init starts from a fresh
 * containers list.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInstaller : AbstractInstaller
{
    public List<MonoBehaviour> components;
    public override void Init()
    {
        containers = new List<object>();

        components.ForEach(x => AddInstBind(x));
    }
}
