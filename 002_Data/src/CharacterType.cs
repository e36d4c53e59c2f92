/// <summary>
/// Characters are 0 and 1 and skateboards 20 to 29, so COUNT equals 30 rather than the number of
/// members.
/// </summary>
public enum CharacterType
{
	ROCCO,
	RICCI,
	SKATEBOARD_DEFAULT = 20,
	SKATEBOARD_EAGLE = 21,
	SKATEBOARD_FLAME = 22,
	SKATEBOARD_RED = 23,
	SKATEBOARD_BLUE = 24,
	SKATEBOARD_RAINBOW = 25,
	SKATEBOARD_FIRE = 26,
	SKATEBOARD_SKULL = 27,
	SKATEBOARD_ROCKET = 28,
	SKATEBOARD_ORIGIN = 29,
	COUNT
}
