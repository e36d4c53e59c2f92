/*
 * A moving obstacle whose start-up simply defers to the base behaviour.
 */
using UnityEngine;

public class CrystalPlatform : MovingObstaclesBehaviour
{
    private float m_timeSinceChange;
    private float m_bounceForce;
    private bool m_bounce = false;

    protected override void OnStart()
    {
        base.OnStart();
    }
}
