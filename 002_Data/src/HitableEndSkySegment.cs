/*
 * A hitable object that marks its start position as already set before the base start logic runs,
 * and leaves hit handling entirely to HitableObject.
 */
using UnityEngine;

public class HitableEndSkySegment : HitableObject
{

    protected override void OnStart()
    {
        m_startPositionSet = true;
        base.OnStart();
    }

    public override void OnHitEnter(PlayerInfo player)
    {
        base.OnHitEnter(player);
    }
}
