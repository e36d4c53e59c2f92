/// <summary>
/// Eight categories numbered 0 to 7 are followed by NONE, which equals 8.
/// </summary>
public enum ModelCategory
{
	PARTS,
	POWERUPS,
	OBSTACLES,
	ITEMS,
	GRINDS,
	CURRENCIES,
	DOUBLE_RAMPS,
	OTHER,
	NONE
}
