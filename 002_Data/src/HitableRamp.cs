/*
 * Ramp trigger that starts the player's ramp movement on contact and the jump off the ramp when the
 * player leaves it, unless the player is already dead.
 */
using UnityEngine;

public class HitableRamp : HitableObject {
	
	public override void OnHitEnter(PlayerInfo player) {
		if (!player.isDead) {
			player.StartRamp();
		}
	}

	public override void OnHitExit(PlayerInfo player) {
		if (!player.isDead) {
			GameLogic.GetInstance().stateMachine.SendState<StateJumpingRamp>();
		}
	}
}
