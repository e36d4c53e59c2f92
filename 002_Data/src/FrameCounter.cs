/// <summary>
/// Throttles logic with a countdown the caller keeps. Each call subtracts the shared speed stored
/// by the previous call, first 15, and returns true with a reset to 900 at zero; super start zeroes
/// it first.
/// </summary>
public static class FrameCounter
{
    const int MAX_COUNTER = 900;
    static float difference = 15;

    public static bool CanIDoLogic(ref int frameRate)
    {
        bool canDoLogic = (GameLogic.GetInstance() != null && GameLogic.GetInstance().playerInfo != null);
        if (canDoLogic && GameLogic.GetInstance().playerInfo.IsSuperStart)
        {
            frameRate = 0;
        }

        frameRate -= (int) difference;
        if (canDoLogic)
        {
            difference = GameLogic.GetInstance().playerInfo.speed;
        }

        if (frameRate <= 0)
        {
            frameRate = MAX_COUNTER;
            return true;
        }
        return false;
    }
}
