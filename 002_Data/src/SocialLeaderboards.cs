/// <summary>
/// The game's leaderboards on the platform's game service (ids in GPGSIds).
/// </summary>
public enum SocialLeaderboards
{
	WarriorHighScore
}
