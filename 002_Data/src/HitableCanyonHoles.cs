/*
 * Kills the player with a ground death on any contact, with no dead or invincibility check.
 */
using UnityEngine;

public class HitableCanyonHoles : HitableObject {

    public override void OnHitEnter(PlayerInfo player)
    {
        player.Die(HitableObstacles.ObstacleType.GROUND);
    }

}
