/// <summary>
/// Five background kinds numbered 0 to 4, with no count member.
/// </summary>
public enum UIBackgroundType
{
	LEVEL_UP,
	LIFE_FORCE,
	MYSTERY_BOX,
	HIGH_SCORE,
	UNLOCK
}
