/*
 * Base component for collectible cells; each subclass defines what Collect does.
 */
using UnityEngine;

public abstract class AbstractCell: MonoBehaviour
{
    public abstract void Collect();
}
