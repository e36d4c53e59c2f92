/// <summary>
/// Eleven colour settings numbered 0 to 10, with no count member.
/// </summary>
public enum EnvironmentColorType
{
	WARRIOR_GAMEPLAY,
	HEART,
	VISION,
	LEVEL_UP,
	MYSTERY_BOX,
	LIFE_FORCE,
	WARRIOR,
	WARRIOR_MENUS,
	UNLOCK,
	HIGH_SCORE,
	COIN_MAGNET
}
