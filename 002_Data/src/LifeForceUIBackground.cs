/*
 * Each background change event runs the base handling first, then sets a slow sway on the shared
 * camera waver for both position and rotation and starts waving.
 */
using UnityEngine;

public class LifeForceUIBackground : UIBackgroundScene
{
    protected override void HandleUIBackgroundChangeEvent(UIBackgroundType bgType)
    {
        base.HandleUIBackgroundChangeEvent(bgType);

        // bgType is not checked here, so these values are written for every event this override
        // receives.
        CameraAnimation.Instance.waver.yRotationRange = 2.0f;
        CameraAnimation.Instance.waver.yRotationSpeed = 0.7f;
        CameraAnimation.Instance.waver.zRotationRange = 0.5f;
        CameraAnimation.Instance.waver.zRotationSpeed = 1.5f;
        CameraAnimation.Instance.waver.yPositionRange = 1.0f;
        CameraAnimation.Instance.waver.yPositionSpeed = 0.5f;
        CameraAnimation.Instance.waver.wavePosition = true;
        CameraAnimation.Instance.waver.waveRotation = true;
        CameraAnimation.Instance.Wave(true, 0);
    }
}
