/// <summary>
/// Seven spirits numbered 0 to 6, so COUNT equals 7 and can size per-spirit arrays.
/// </summary>
public enum AnimalSpirit
{
	BUFFALO,
	EAGLE,
	WOLF,
	SPIDER,
	PHOENIX,
	POLARBEAR,
	DOLPHIN,
	COUNT
}
