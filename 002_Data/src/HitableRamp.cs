/*
 * Ramp trigger that starts the player's ramp movement on contact, unless the player is already
 * dead.
 */
using UnityEngine;

public class HitableRamp : HitableObject {
	
	public override void OnHitEnter(PlayerInfo player) {
		if (!player.isDead) {
			player.StartRamp();
		}
	}
}
