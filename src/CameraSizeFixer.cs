/*
 * Every frame, also in the editor, sets the main camera's orthographic size from targetSize and
 * records in type which aspect branch ran.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraSizeFixer : MonoBehaviour
{
    public float targetSize;
    public float screenRatio;

    public int type;

    void Update()
    {
        screenRatio = (float)Screen.width / (float)Screen.height;
        if (screenRatio > 0.5625f)
        {
            // The product below simplifies back to targetSize. For example, targetSize 5 and ratio
            // 0.75 give fullHeight 13.33, and 0.375 × 13.33 = 5.
            var fullHeight = targetSize * 2f / screenRatio;
            Camera.main.orthographicSize = (screenRatio / 2f * fullHeight);
            type = 1;
        }
        else {
            Camera.main.orthographicSize = targetSize;
            type = 2;
        }
    }
}
