/// <summary>
/// Two grind sides numbered 0 and 1, so COUNT equals 2.
/// </summary>
public enum GrindPosition
{
	LEFT,
	RIGHT,
	COUNT
}
