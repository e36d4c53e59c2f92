/// <summary>
/// Three lanes from left to right, numbered 0 to 2, so COUNT equals 3.
/// </summary>
public enum LanePosition
{
	LEFT,
	CENTER,
	RIGHT,
	COUNT
}
