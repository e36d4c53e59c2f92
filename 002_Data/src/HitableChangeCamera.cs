/*
 * Raises the camera-down change for a living player, passing whether this trigger marks the start
 * point.
 */
using UnityEngine;

public class HitableChangeCamera : HitableObject
{
    public bool m_startPoint;

    public override void OnHitEnter(PlayerInfo player)
    {
        if (!player.isDead)
            EventServer.ChangeCameraDown(m_startPoint);
    }
}
