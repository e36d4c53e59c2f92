/// <summary>
/// Two categories numbered 0 and 1, so COUNT equals 2 for sizing loops.
/// </summary>
public enum CharacterCategory
{
	CHARACTER,
	SKATEBOARD,
	COUNT
}
