/// <summary>
/// Holds tunable durations, jump heights and a descent speed for player movement as public fields,
/// with defaults that a scene can override on each instance. Each getter returns its field directly
/// with no clamping or conversion, so a value edited at runtime is exactly what the next caller
/// reads.
/// </summary>
public class MovementParameters : PSBehaviour
{
    public float LaneChangeDuration = 0.1f;
    public float DuckDuration = 2.0f;
    public float JumpHeight = 2.75f;
    public float JumpDuration = 1.0f;
    public float FallDuration = 1.0f;
    public float HighJumpHeight = 2.0f;
    public float HighJumpDuration = 1.0f;
    public float SpiritJumpDuration = 5.0f;
    public float JumpRampDuration = 2.5f;
    public float GoDownSpeed = 30.0f;

    public float GetLaneChangeDuration() { return LaneChangeDuration; }
    public float GetDuckDuration() { return DuckDuration; }
    public float GetJumpHeight() { return JumpHeight; }
    public float GetJumpDuration() { return JumpDuration; }
    public float GetHighJumpHeight() { return HighJumpHeight; }
    public float GetHighJumpDuration() { return HighJumpDuration; }
    public float GetSpiritJumpDuration() { return SpiritJumpDuration; }
    public float GetJumpRampDuration() { return JumpRampDuration; }
    public float GetGoDownSpeed() { return GoDownSpeed; }
}
