/*
 * Serializable record of a difficulty level with its start and end index.
 */
using UnityEngine;

[System.Serializable]
public class SegmentDifficultyInfo
{
	public DifficultyLevel difficulty;
	public int startDifficultyIndex;
	public int endDifficultyIndex;
}
