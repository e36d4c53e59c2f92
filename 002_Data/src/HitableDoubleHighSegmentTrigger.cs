/*
 * Switches the double-high segment trigger on when a living player enters and off when a living
 * player leaves.
 */
using UnityEngine;

public class HitableDoubleHighSegmentTrigger : HitableObject
{
	public override void OnHitEnter(PlayerInfo player)
	{
        if (!player.isDead)
            EventServer.StartDoubleHighSegmentTrigger(true);
	}

	public override void OnHitExit(PlayerInfo player)
	{
        if (!player.isDead)
            EventServer.StartDoubleHighSegmentTrigger(false);
	}
}
