/*
 * Leaves the shield intact when it is hit while crouching; otherwise behaves like
 * HitableObstacles.
 */
using UnityEngine;

public class HitableSkullSign : HitableObstacles {
	protected override void DestroyShield(PlayerInfo player) {
		if (!GameLogic.GetInstance ().stateMachine.HasState (typeof(StateCrouching))) {
			player.DestroyShield ();
		}
	}
}
