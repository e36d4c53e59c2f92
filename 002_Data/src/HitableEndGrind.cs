/*
 * On contact, grinding stops being available, and the response then depends on layer and state. On
 * the "Deadly" layer, an active shield is destroyed and the player is moved on automatically;
 * otherwise a living, non-invincible player dies. On other layers, a living grinding player is
 * moved on automatically, and a player heading for the left or right rail is swiped right or left.
 */
using UnityEngine;

public class HitableEndGrind : HitableObject
{
    private int m_deathLayer;

    protected override void OnStart()
    {
        base.OnStart();
        // Resolved once at start; NameToLayer returns -1 for an unknown layer name, which then
        // never matches this object's layer.
        m_deathLayer = LayerMask.NameToLayer("Deadly");
    }


    public override void OnHitEnter(PlayerInfo player)
    {
        player.isGrindAvailable = false;
        if (gameObject.layer == m_deathLayer)
        {
            if (GameLogic.GetInstance().stateMachine.HasState(typeof(StateShieldPW)))
            {
                player.DestroyShield();
                player.MoveAutomatically(); 
            }
            else if (!player.isDead && !player.isInvincible)
            {
                player.Die(HitableObstacles.ObstacleType.GROUND);
            }
        }
        else if (!player.isDead && GameLogic.GetInstance().stateMachine.HasState(typeof(StateGrinding)))
        {
            player.MoveAutomatically();
        }
        else if (player.nextLane == PlayerInfo.Path.LeftRail)
        {
            player.SwipeRight(false);
        }
        else if (player.nextLane == PlayerInfo.Path.RightRail)
        {
            player.SwipeLeft(false);
        }
    }

    void OnEnable()
    {
        m_startPositionSet = true;
    }
}
