/// <summary>
/// The game's achievements on the platform's game service (ids in GPGSIds).
/// </summary>
public enum SocialAchievements
{
	Reincarnate1,
	Buffalo,
	Eagle,
	Wolf,
	WarriorBadge
}
