/// <summary>
/// Visible only within its own assembly; nine categories numbered 0 to 8 in declared order.
/// </summary>
internal enum TypesInSegment
{
	SEGMENT_PART,
	HOLES,
	ITEMS,
	POWERUPS,
	CURRECIES,
	DOUBLERAMPS,
	GRINDS,
	OBSTACLES,
	OTHER_STUFF
}
