/// <summary>
/// Compile-time string constants, grouped by name prefix into achievements, events, one leaderboard
/// and quests, so callers use a named field instead of repeating a literal. Because each is const,
/// its value is copied into calling code at compile time, and changing one requires rebuilding
/// every assembly that reads it.
/// </summary>
public static class GPGSIds
{
	public const string achievement_buffalo = "YOUR_ACHIEVEMENT_BUFFALO_ID";

	public const string achievement_eagle = "YOUR_ACHIEVEMENT_EAGLE_ID";

	public const string achievement_reincarnate = "YOUR_ACHIEVEMENT_REINCARNATE_ID";

	public const string achievement_warrior_badge = "YOUR_ACHIEVEMENT_WARRIOR_BADGE_ID";

	public const string achievement_wolf = "YOUR_ACHIEVEMENT_WOLF_ID";

	public const string event_collect_crystal = "YOUR_EVENT_COLLECT_CRYSTAL_ID";

	public const string event_collect_mystery_box = "YOUR_EVENT_COLLECT_MYSTERY_BOX_ID";

	public const string event_grind_rail = "YOUR_EVENT_GRIND_RAIL_ID";

	public const string event_jump = "YOUR_EVENT_JUMP_ID";

	public const string leaderboard_high_score = "YOUR_LEADERBOARD_HIGH_SCORE_ID";

	public const string quest_crystal_challenge = "YOUR_QUEST_CRYSTAL_CHALLENGE_ID";

	public const string quest_grind_challenge = "YOUR_QUEST_GRIND_CHALLENGE_ID";

	public const string quest_jump_challenge = "YOUR_QUEST_JUMP_CHALLENGE_ID";

	public const string quest_mystery_box_challenge = "YOUR_QUEST_MYSTERY_BOX_CHALLENGE_ID";
}
