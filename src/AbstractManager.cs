/*
 * A base component for managers, each of which implements an OnInit step; IAPProcessor leaves it
 * empty.
 */
using UnityEngine;

public abstract class AbstractManager : MonoBehaviour
{
    public abstract void OnInit();
}
