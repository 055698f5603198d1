/// Google Play Games Services Ids:
public static class GPGSIds
{
	/// <summary>
	/// Each const is the identifier string passed wherever an achievement or leaderboard is
	/// referenced. Because C# consts are inlined at compile time, changing one requires recompiling
	/// every assembly that uses it.
	/// </summary>
	public const string achievement_test_incremental_1 = "YOUR_ACHIEVEMENT_TEST_INCREMENTAL_1_ID";
	/// <summary>
	/// Destruction, trial and radar leaderboards each come in four numbered variants, 1 to 4.
	/// </summary>
	public const string leaderboard_destruction_1 = "YOUR_LEADERBOARD_DESTRUCTION_1_ID";
	public const string leaderboard_destruction_2 = "YOUR_LEADERBOARD_DESTRUCTION_2_ID";
	public const string leaderboard_destruction_3 = "YOUR_LEADERBOARD_DESTRUCTION_3_ID";
	public const string leaderboard_destruction_4 = "YOUR_LEADERBOARD_DESTRUCTION_4_ID";
	public const string leaderboard_trial_1 = "YOUR_LEADERBOARD_TRIAL_1_ID";
	public const string leaderboard_trial_2 = "YOUR_LEADERBOARD_TRIAL_2_ID";
	public const string leaderboard_trial_3 = "YOUR_LEADERBOARD_TRIAL_3_ID";
	public const string leaderboard_trial_4 = "YOUR_LEADERBOARD_TRIAL_4_ID";
	public const string leaderboard_radar_1 = "YOUR_LEADERBOARD_RADAR_1_ID";
	public const string leaderboard_radar_2 = "YOUR_LEADERBOARD_RADAR_2_ID";
	public const string leaderboard_radar_3 = "YOUR_LEADERBOARD_RADAR_3_ID";
	public const string leaderboard_radar_4 = "YOUR_LEADERBOARD_RADAR_4_ID";
	/// <summary>
	/// Five numbered achievement test ids follow, alongside the incremental one declared first.
	/// </summary>
	public const string achievement_test1 = "YOUR_ACHIEVEMENT_TEST1_ID";
	public const string achievement_test2 = "YOUR_ACHIEVEMENT_TEST2_ID";
	public const string achievement_test3 = "YOUR_ACHIEVEMENT_TEST3_ID";
	public const string achievement_test4 = "YOUR_ACHIEVEMENT_TEST4_ID";
	public const string achievement_test5 = "YOUR_ACHIEVEMENT_TEST5_ID";
}
