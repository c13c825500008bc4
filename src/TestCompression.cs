/*
 * Declares a Unity component with Start and Update lifecycle hooks and no behaviour of its own.
 */
using UnityEngine;

public class TestCompression : MonoBehaviour
{
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
