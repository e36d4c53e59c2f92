/// <summary>
/// Ten power-ups numbered 0 to 9, so COUNT equals 10.
/// </summary>
public enum PowerUpType
{
	INVINCIBLE,
	RIDE_IN_A_CART,
	COINMAGNET,
	COINS_MULTIPLIER,
	SHOOT_UP_AND_FLY,
	MAGIC_GLASS_BRIDGE,
	SLOWTIME,
	SHIELD,
	SUPER_START,
	HIGH_JUMP,
	COUNT
}
