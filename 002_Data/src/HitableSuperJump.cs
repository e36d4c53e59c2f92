/*
 * Trigger that starts the player's super jump on contact, unless the player is dead.
 */
using UnityEngine;

public class HitableSuperJump : HitableObject {

	public override void OnHitEnter(PlayerInfo player) {
		if (!player.isDead) {
			player.StartSuperJump();
		}
	}
}
