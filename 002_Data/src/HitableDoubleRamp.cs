/*
 * Starts a double ramp at this object's rigidbody position for a living, non-invincible player.
 */
using UnityEngine;

public class HitableDoubleRamp : RampBehaviour {
  
    private Rigidbody thisRigidbody;
    /// <summary>
    /// Looks up the Rigidbody with GetComponent on first use and caches it; the lookup repeats
    /// while the result is null.
    /// </summary>
    private Rigidbody ThisRigidbody
    {
        get
        {
            if (thisRigidbody == null)
            {
                thisRigidbody = GetComponent<Rigidbody>();
            }
            return thisRigidbody;
        }
    }

    public override void OnHitEnter(PlayerInfo player)
    {
        if (!player.isDead && !player.isInvincible)
        {
            player.StartDoubleRamp(ThisRigidbody.position);
        }
    }
}
