using UnityEngine;

/// <summary>
/// One row of a friends leaderboard.
/// </summary>
public class LeaderboardItem
{
	public int rank;
	public string name;
	public int score;
	public int level;
	public Sprite avatar;
	public bool isCurrentPlayer;
	public string facebookId;
}
