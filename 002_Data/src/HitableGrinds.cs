/*
 * Makes grinding available to a living player on contact, unless the flying power-up state is
 * active.
 */
using UnityEngine;

public class HitableGrinds : HitableObject
{
    public override void OnHitEnter(PlayerInfo player)
    {
        if (!player.isDead && !GameLogic.GetInstance().stateMachine.HasState(typeof(StateFlyingPW)))
        {
            player.isGrindAvailable = true;
        }
    }

    void OnEnable()
    {
        m_startPositionSet = true;
    }
}
