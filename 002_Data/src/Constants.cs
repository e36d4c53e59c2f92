/*
 * The game's tuning values, kept as a component on the GameLogic object. Segment counts and
 * difficulty ranges drive MapManager's segment choice, the speed values PlayerInfo's speed curve,
 * and the per-level arrays the length of each power-up and animal ride. The per-level arrays are
 * indexed by the store upgrade level (0 = not upgraded, up to StorePrices' max level of 5).
 */
using UnityEngine;
using System.Collections.Generic;

public class Constants : MonoBehaviour {

	private static Constants m_instance;

	public static Constants GetInstance() {
		return m_instance;
	}

	#region Segments
	// Segments built at once when a run starts.
	public int InitialSegmentCount = 3;

	// Counted segments (tutorial picks excluded) that use DifficultyRanges[1], then [2], then [3].
	public int MaxTutorialSegments = 3;
	public int MaxEasySegments = 5;
	public int MaxMediumSegments = 10;

	// Difficulty folders of the segment catalogue (Resources/Data/Segments/segments) used by each
	// band: 0 holds the tutorial segments, 1 to 3 the easy, medium and hard ones.
	public SegmentDifficultyInfo[] DifficultyRanges = new SegmentDifficultyInfo[] {
		new SegmentDifficultyInfo { difficulty = DifficultyLevel.Tutorial, startDifficultyIndex = 0, endDifficultyIndex = 0 },
		new SegmentDifficultyInfo { difficulty = DifficultyLevel.Easy, startDifficultyIndex = 1, endDifficultyIndex = 1 },
		new SegmentDifficultyInfo { difficulty = DifficultyLevel.Medium, startDifficultyIndex = 1, endDifficultyIndex = 2 },
		new SegmentDifficultyInfo { difficulty = DifficultyLevel.Hard, startDifficultyIndex = 2, endDifficultyIndex = 3 }
	};
	#endregion

	#region Player
	// Forward speed in units per second: it rises from the start speed towards the asymptotic
	// maximum, halving the gap every PlayerHalfLifeToMaxSpeed finished segments.
	public float PlayerStartSpeed = 18.0f;
	public float PlayerAssymptoticMaxSpeed = 32.0f;
	public float PlayerHalfLifeToMaxSpeed = 10.0f;

	// Vertical deceleration (units per second squared) of the double ramp flight.
	public float PlayerYSpeed = 30.0f;

	// Radius cleared of breakable obstacles by the shield and on respawn.
	public float ShieldRadius = 15.0f;

	// How far back the tutorial puts the player after a crash.
	public float RespawnDistance = 20.0f;
	#endregion

	#region Power-ups (seconds, per upgrade level 0..5)
	public float[] ShieldTime = { 10.0f, 12.0f, 14.0f, 16.0f, 18.0f, 20.0f };
	public float[] CoinMagnetTime = { 10.0f, 12.0f, 14.0f, 16.0f, 18.0f, 20.0f };
	public float[] CoinsMultiplier = { 10.0f, 12.0f, 14.0f, 16.0f, 18.0f, 20.0f };
	public float SlowTime = 5.0f;

	// Super start: speed in units per second and distance covered per upgrade level.
	public float SuperStartBoosterSpeed = 60.0f;
	public float[] SuperStartBoosterFeets = { 300.0f, 360.0f, 420.0f, 480.0f, 540.0f, 600.0f };
	#endregion

	#region Animals (seconds, per upgrade level 0..5)
	public float[] BuffaloTime = { 8.0f, 9.0f, 10.0f, 11.0f, 12.0f, 14.0f };
	public float[] WolfTime = { 8.0f, 9.0f, 10.0f, 11.0f, 12.0f, 14.0f };
	public float[] EagleTime = { 6.0f, 7.0f, 8.0f, 9.0f, 10.0f, 12.0f };

	// Wisdom crystal level whose rewards unlock each animal (as ItemManager's level table gives
	// them); -1 for the spirits no level unlocks.
	public Dictionary<AnimalSpirit, int> AnimalUnlockLevels = new Dictionary<AnimalSpirit, int>() {
		{ AnimalSpirit.BUFFALO, 2 },
		{ AnimalSpirit.EAGLE, 4 },
		{ AnimalSpirit.WOLF, 6 },
		{ AnimalSpirit.SPIDER, -1 },
		{ AnimalSpirit.PHOENIX, -1 },
		{ AnimalSpirit.POLARBEAR, -1 },
		{ AnimalSpirit.DOLPHIN, -1 }
	};
	#endregion

	#region Spirit gate distance label
	// The label floats this far ahead of the player, shows its number once the gate is nearer
	// than AppearDistance, and counts down to DisappearDistance before the gate.
	public int DistanceFromPlayer = 30;
	public int AppearDistance = 500;
	public int DisappearDistance = 10;
	#endregion

	#region Menus
	// Seconds of the continue countdown.
	public float TimerReStartGame = 5.0f;

	// Shortest delay, in seconds, of a scheduled local notification.
	public int MinimumNotificationTime = 60;
	#endregion

	void Awake() {
		m_instance = this;
	}
}
