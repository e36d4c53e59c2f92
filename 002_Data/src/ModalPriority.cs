/// <summary>
/// Priorities of modals that are not tied to one moment of the run. A lower number is shown first,
/// so the starter sale waits behind the end-of-run screens (ReincarnateWindow 3 to MysteryBoxScreen
/// 7).
/// </summary>
public static class ModalPriority
{
    public const int SALE_STARTER = 8;
}
