/*
 * Breakable piece that never affects the player on contact and never breaks stacked objects.
 */
using UnityEngine;

public class RampBehaviour : HitableObstacles {

	public override void OnHitEnter(PlayerInfo player) {
		return;
	}

	protected override void CheckForStackedObjects() {
		return;
	}
}
