/// <summary>
/// Steps are declared in sequence, so values rise with progress, ending at Complete = 14.
/// </summary>
public enum FTEStep
{
	CharacterSelection,
	FirstRun,
	Jump,
	Duck,
	Grinding,
	Shield,
	FirstMission,
	CollectToBuyGrass,
	BuyGrass,
	SpiritJump,
	RideBuffalo,
	UpgradeBuffalo,
	BuySuperstart,
	UseSuperstart,
	Complete
}
