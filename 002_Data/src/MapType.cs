/// <summary>
/// Three maps numbered 0 to 2, so COUNT equals 3 for per-map arrays.
/// </summary>
public enum MapType
{
	WARRIOR,
	HEART,
	VISION,
	COUNT
}
