/*
 * Starts a bird jump on a living player, handing over this object's BirdJump component, which
 * holds the bird positions.
 */
using UnityEngine;

public class HitableBirdJump : HitableObject 
{
    public override void OnHitEnter(PlayerInfo player)
    {
        if (!player.isDead)
        {
            player.StartBirdJump(gameObject.GetComponent<BirdJump>());
        }
    }
}
