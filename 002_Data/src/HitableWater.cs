/*
 * Marks the game's own player as over water while inside this trigger and clears the mark on exit,
 * ignoring the player argument.
 */
using UnityEngine;

public class HitableWater : HitableObject {
	public override void OnHitEnter(PlayerInfo player) {
		GameLogic.GetInstance().playerInfo.isOverWater = true;
	}

	public override void OnHitExit(PlayerInfo player) {
		GameLogic.GetInstance().playerInfo.isOverWater = false;
	}
}
