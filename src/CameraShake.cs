/*
 * Jolts the object through four diagonal offsets of 0.1 on x and y, one per frame end, when
 * vibration is enabled. Each shake ends at x 0, y 0 with z kept. ShakeBig chains a second shake
 * through the completion callback.
 */
using System.Collections;
using UnityEngine;

public class CameraShake : AbstractManager
{
    public override void OnInit() { }

    public void ShakeSmall()
    {
        if (VibroVariable.Instance.Value)
            StartCoroutine(ShakeCamera(null));
    }

    public void ShakeBig()
    {
        if (VibroVariable.Instance.Value)
            StartCoroutine(ShakeCamera(() =>
            {
                StartCoroutine(ShakeCamera(null));
            }));
    }

    IEnumerator ShakeCamera(System.Action endCoroutine)
    {
        transform.position = new Vector3(0.1f, 0.1f, transform.position.z);
        yield return new WaitForEndOfFrame();
        transform.position = new Vector3(-0.1f, 0.1f, transform.position.z);
        yield return new WaitForEndOfFrame();
        transform.position = new Vector3(0.1f, -0.1f, transform.position.z);
        yield return new WaitForEndOfFrame();
        transform.position = new Vector3(-0.1f, -0.1f, transform.position.z);
        yield return new WaitForEndOfFrame();
        // Resets to the origin, not to the position the shake began at.
        transform.position = new Vector3(0, 0, transform.position.z);
        endCoroutine?.Invoke();
    }
}
