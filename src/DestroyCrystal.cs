/*
 * Holds a list of GameObjects assigned in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class DestroyCrystal : MonoBehaviour
{

    public List<GameObject> objects;

    void OnEnable()
    {

    }
}
