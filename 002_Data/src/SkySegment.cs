/*
 * Marks a sky section of the track (the flight with the eagle): the level editor reads its width
 * when it builds the section, and MapManager puts one on the trigger that ends the sky run.
 */
using UnityEngine;

public class SkySegment : MonoBehaviour {

	// Length of the sky section along z, in units.
	public float segmentWidth = 75.0f;
}
