/*
 * Disables the Blur component on the same object each frame when the device model string contains
 * any of a fixed list of identifiers; on other devices Blur is left as it is.
 */
using UnityEngine;

public class BlurLimiter : MonoBehaviour
{
    private Blur m_blur;

    protected void Awake()
    {
        m_blur = GetComponent<Blur>();
    }

    protected void Update()
    {
        // Returns early once Blur is missing or already off, so the model check stops running
        // after the first disable.
        if (m_blur == null || !m_blur.enabled)
            return;

        if (SystemInfo.deviceModel.Contains("SHARP SHL22")
            || SystemInfo.deviceModel.Contains("SHARP SH-04E")
            || SystemInfo.deviceModel.Contains("Sony SOL22")
            || SystemInfo.deviceModel.Contains("Sony SO-02E")
            || SystemInfo.deviceModel.Contains("SOL26")
            || SystemInfo.deviceModel.Contains("SO-01G")
            || SystemInfo.deviceModel.Contains("401SO"))
        {
            m_blur.enabled = false;
        }
    }
}
