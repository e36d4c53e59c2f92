/*
 * Holds one run's outcome for analytics reporting. Each instance gets a fresh Guid, and its score
 * and reincarnate count start at zero.
 */
using System;
using UnityEngine;

public class RunResult {

	public RunResult () {
		id = Guid.NewGuid();
		reincarnateCount = 0;
		score = 0;
	}

	public Guid id { get; set; }

	public MapManager mapManager { get; set; }

	public PlayerInfo playerInfo { get; set; }

	/// <summary>
	/// Reads the map type through mapManager, so mapManager must be assigned before this is called.
	/// </summary>
	public MapType Path () {
		return mapManager.GetMapType();
	}

	public MapManager.SegmentInfo deathSegment { get; set; }

	public int segmentStreak { get; set; }

	public int segmentCount { get; set; }

	public int reincarnateCount { get; set; }

	public Vector3 deathLocation { get; set; }

	public int score { get; set; }

	public int mysterBoxCount { get; set; }

}
