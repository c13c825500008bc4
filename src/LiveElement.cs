/*
 * One health icon. Its fullElement child is shown while that point is filled.
 */
using UnityEngine;


public class LiveElement : MonoBehaviour
{
    public Transform fullElement;

    public void SetEnable(bool isEnable)
    {
        fullElement.gameObject.SetActive(isEnable);
    }
}
