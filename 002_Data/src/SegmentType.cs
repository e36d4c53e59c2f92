/// <summary>
/// Value type: assigning one copies its fields, so setting active on a copy leaves the original
/// unchanged.
/// </summary>
public struct SegmentType
{
	public SegmentData data;

	public string name;

	public float size;

	public bool active;
}
