/// <summary>
/// Modal screens queued by name; each value is the priority the screen is queued with, the same
/// numbers the end-of-run sequence uses (a lower number is shown first).
/// </summary>
public class ModalData
{
    public enum ModalScreens
    {
        UnlockScreen = 6,
        MysteryBoxScreen = 7
    }
}
