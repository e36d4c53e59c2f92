/// <summary>
/// Levels rise from Tutorial = 0 to Hard = 3, so comparisons follow difficulty.
/// </summary>
public enum DifficultyLevel
{
	Tutorial,
	Easy,
	Medium,
	Hard
}
