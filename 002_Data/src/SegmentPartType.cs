/// <summary>
/// Eight part kinds numbered 0 to 7, so COUNT equals 8.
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
	COUNT
}
