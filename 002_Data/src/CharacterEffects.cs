/// <summary>
/// Five effects numbered 0 to 4, with no count member after them.
/// </summary>
public enum CharacterEffects
{
	COIN_COLLECTION,
	COIN_MAGNET,
	COIN_MULTIPLIER,
	MYSTERY_BOX_COLLECT,
	SHIELD_COLLECT
}
