/// <summary>
/// Google Play Games achievement ids (placeholders until the game's own ids are filled in).
/// </summary>
public static class GPGSIds {
	public const string achievement_first_kill = "YOUR_FIRST_KILL_ACHIEVEMENT_ID";
	public const string achievement_5_kills = "YOUR_5_KILLS_ACHIEVEMENT_ID";
	public const string achievement_10_kills = "YOUR_10_KILLS_ACHIEVEMENT_ID";
	public const string achievement_50_kills = "YOUR_50_KILLS_ACHIEVEMENT_ID";
	public const string achievement_first_boss = "YOUR_FIRST_BOSS_ACHIEVEMENT_ID";
	public const string achievement_2_boss = "YOUR_2_BOSS_ACHIEVEMENT_ID";
	public const string achievement_5_boss = "YOUR_5_BOSS_ACHIEVEMENT_ID";
	public const string achievement_10_boss = "YOUR_10_BOSS_ACHIEVEMENT_ID";
	public const string achievement_20_boss = "YOUR_20_BOSS_ACHIEVEMENT_ID";
}
