/*
 * Kills the player with a hole death, first destroying the power-up animal if the wolf-ride state
 * is active.
 */
using UnityEngine;

public class HitableHoles : HitableObject
{

    public override void OnHitEnter(PlayerInfo player)
    {
        if (GameLogic.GetInstance().stateMachine.HasState(typeof(StateRideWolfPW)))
            player.DestroyPowerUpAnimal();
        player.Die(HitableObstacles.ObstacleType.HOLE);
    }
}
