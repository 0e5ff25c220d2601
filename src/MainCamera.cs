/*
 * Fits the orthographic camera to screens whose height-to-width ratio is 16:9 or more by growing
 * its size by that extra ratio; wider screens keep the existing size.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour 
{
    private float m_nGameResolutionAspect = 16.0f / 9.0f;

    void Start()
    {
        Camera wMainCamera = this.GetComponent<Camera>();

        float nScreenResolutionAspect = (float)Screen.height / Screen.width;

        if (nScreenResolutionAspect >= m_nGameResolutionAspect)
        {
            // Example: at 1080x2160 the ratio is 2.0, and 2.0 / 1.778 ≈ 1.125.
            float nFittingRatio = nScreenResolutionAspect / m_nGameResolutionAspect;
            wMainCamera.orthographicSize = GameConfig.nGameHeight / 2 * nFittingRatio;
        }
    }
}
