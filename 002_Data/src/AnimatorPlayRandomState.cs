/*
 * Plays a randomly chosen state from stateNames instead of a fixed one.
 */
using UnityEngine;

public class AnimatorPlayRandomState : AnimatorPlayRandomTime {
	public string[] stateNames;

	protected override void PlayAtRandomTime()
	{
		// The integer Range excludes its upper bound, so every index is valid. An empty array
		// throws.
		int random = Random.Range(0, stateNames.Length);
		stateName = stateNames[random];
		base.PlayAtRandomTime();
	}
}
