/*
 * On contact, removes any active shield power-up first and then kills a living, non-invincible
 * player with a ground death, so the shield cannot absorb this hit.
 */
using UnityEngine;

public class HitableAbsoluteDeath : HitableObject
{
    public override void OnHitEnter(PlayerInfo player)
    {
		if (GameLogic.GetInstance().stateMachine.HasState(typeof(StateShieldPW)))
		{
			GameLogic.GetInstance().stateMachine.RemoveState(typeof(StateShieldPW));
		}
        if (!player.isDead && !player.isInvincible)
        {
            player.Die(HitableObstacles.ObstacleType.GROUND);
        }
    }
}
