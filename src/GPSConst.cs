/// <summary>
/// Holds fixed string identifiers for one leaderboard and fourteen achievements, so code elsewhere
/// can refer to them by name. Each is a const, so its value is copied into every assembly that uses
/// it, and those assemblies must be rebuilt if a value changes.
/// </summary>
public static class GPSConst
{
	/// <summary>
	/// The only leaderboard key here; all the others are achievement keys.
	/// </summary>
	public const string leaderboard_swipe_elements = "LEADERBOARD_SWIPE_ELEMENTS_ID";

	/// <summary>
	/// The achievement keys fall into four groups, by failures, replays, completed levels and
	/// collected stars, and appear in no numeric order.
	/// </summary>
	public const string achievement_200_fails = "ACHIEVEMENT_200_FAILS_ID";

	public const string achievement_complete_level_50 = "ACHIEVEMENT_COMPLETE_LEVEL_50_ID";

	public const string achievement_collect_270_stars = "ACHIEVEMENT_COLLECT_270_STARS_ID";

	public const string achievement_collect_100_stars = "ACHIEVEMENT_COLLECT_100_STARS_ID";

	public const string achievement_complete_level_90 = "ACHIEVEMENT_COMPLETE_LEVEL_90_ID";

	public const string achievement_100_replays = "ACHIEVEMENT_100_REPLAYS_ID";

	public const string achievement_collect_50_stars = "ACHIEVEMENT_COLLECT_50_STARS_ID";

	public const string achievement_complete_level_3 = "ACHIEVEMENT_COMPLETE_LEVEL_3_ID";

	public const string achievement_collect_20_stars = "ACHIEVEMENT_COLLECT_20_STARS_ID";

	public const string achievement_complete_level_10 = "ACHIEVEMENT_COMPLETE_LEVEL_10_ID";

	public const string achievement_complete_level_150 = "ACHIEVEMENT_COMPLETE_LEVEL_150_ID";

	public const string achievement_collect_450_stars = "ACHIEVEMENT_COLLECT_450_STARS_ID";

	public const string achievement_complete_level_240 = "ACHIEVEMENT_COMPLETE_LEVEL_240_ID";

	/// <summary>
	/// The largest star-collection count among these keys.
	/// </summary>
	public const string achievement_collect_720_stars = "ACHIEVEMENT_COLLECT_720_STARS_ID";
}
