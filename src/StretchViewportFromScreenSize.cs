/*
 * Each frame, fits the camera's viewport to a base aspect ratio (16:9 by default) by scaling its
 * height and centring it vertically.
 */
using UnityEngine;

public class StretchViewportFromScreenSize : MonoBehaviour
{
    public int baseWidth = 16;
    public int baseHeight = 9;

    void Start()
    {
    }

    public float GetBaseAspect()
    {
        return (float)baseWidth / (float)baseHeight;
    }

    void Update()
    {
        float baseAspect = GetBaseAspect();
        float screenAspect = (float)Screen.width / (float)Screen.height;
        // A render texture's size takes precedence over the screen's.
        if (camera.targetTexture != null) {
            screenAspect = (float)camera.targetTexture.width / (float)camera.targetTexture.height;
        } else {
            screenAspect = (float)Screen.width / (float)Screen.height;
        }
        if (!Mathf.Approximately(baseAspect, screenAspect)) {
            // At 16:10, 1.6 / 1.778 gives 0.9, so the viewport spans y 0.05 to 0.95 at full width.
            float normalizeScreenAspect = screenAspect / baseAspect;
            camera.rect = new Rect(0, (1 - normalizeScreenAspect) * 0.5f, 1,
                    normalizeScreenAspect);
        }
    }
}
