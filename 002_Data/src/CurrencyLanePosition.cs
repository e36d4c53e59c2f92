/// <summary>
/// Seven positions run from left rail to right rail, so COUNT equals 7.
/// </summary>
public enum CurrencyLanePosition
{
	RAILLEFT,
	LEFT,
	LEFTCENTER,
	CENTER,
	RIGHTCENTER,
	RIGHT,
	RAILRIGHT,
	COUNT
}
