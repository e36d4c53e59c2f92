/*
 * The movement curves the player's states evaluate, kept as a component on the GameLogic object.
 * Each curve takes the state's progress (0 to 1) and gives the share of the movement done: the
 * lane change eases in and out, the jumps rise to their height at half time and come back down,
 * the fall builds up gravity, and the ramp and super jumps give their height in world units.
 */
using UnityEngine;

public class EasingCurves : MonoBehaviour {

	// 0 to 1, easing in and out.
	public AnimationCurve laneChangeCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(1.0f, 1.0f));

	// 0 up to 1 at half time and back to 0 (a parabola).
	public AnimationCurve jumpCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f, 4.0f, 4.0f), new Keyframe(0.5f, 1.0f), new Keyframe(1.0f, 0.0f, -4.0f, -4.0f));
	public AnimationCurve highJumpCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f, 4.0f, 4.0f), new Keyframe(0.5f, 1.0f), new Keyframe(1.0f, 0.0f, -4.0f, -4.0f));

	// Share of the gravity added while falling: it grows from 0 to 1 over the fall duration.
	public AnimationCurve fallingCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f, 1.0f, 1.0f), new Keyframe(1.0f, 1.0f, 1.0f, 1.0f));

	// Height in units above the take-off: the jump off a ramp rises 4, the super jump 12, at half time,
	// and both come back down.
	public AnimationCurve jumpRampCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f, 16.0f, 16.0f), new Keyframe(0.5f, 4.0f), new Keyframe(1.0f, 0.0f, -16.0f, -16.0f));
	public AnimationCurve superjumpCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f, 48.0f, 48.0f), new Keyframe(0.5f, 12.0f), new Keyframe(1.0f, 0.0f, -48.0f, -48.0f));
}
