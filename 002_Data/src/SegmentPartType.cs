/// <summary>
/// Ten part kinds numbered 0 to 9, so COUNT equals 10.
/// </summary>
public enum SegmentPartType
{
	DEFAULT,
	DOUBLE,
	HOLE,
	HOLE_BEGIN,
	HOLE_BIRD,
	HOLE_END,
	SUPERJUMP_BEGIN,
	SUPERJUMP_END,
	SEGMENT,
	CONTAINER,
	COUNT
}
