/// <summary>
/// Three jump phases, declared in order, so COUNT equals 3.
/// </summary>
public enum SuperJumpState
{
	JUMPING,
	UP,
	FALLING,
	COUNT
}
