/// <summary>
/// Holds string constants for the game's achievements and its two leaderboards. Achievements come
/// in eleven groups of three numbered tiers, _1 to _3. The constants are not declared in tier
/// order, so refer to them by name rather than by position. Each value is the constant's name in
/// upper case with _ID inserted after the first word; for example, achievement_sniper_2 holds
/// ACHIEVEMENT_ID_SNIPER_2. Because they are const, the values are compiled into every caller, so
/// editing one requires recompiling the code that uses it.
/// </summary>
public static class GPGSIds
{
	public const string achievement_maximum_1 = "ACHIEVEMENT_ID_MAXIMUM_1";
	public const string achievement_maximum_2 = "ACHIEVEMENT_ID_MAXIMUM_2";
	public const string achievement_maximum_3 = "ACHIEVEMENT_ID_MAXIMUM_3";
	public const string achievement_trader_1 = "ACHIEVEMENT_ID_TRADER_1";
	public const string achievement_trader_2 = "ACHIEVEMENT_ID_TRADER_2";
	public const string achievement_trader_3 = "ACHIEVEMENT_ID_TRADER_3";
	public const string achievement_iron_man_1 = "ACHIEVEMENT_ID_IRON_MAN_1";
	public const string achievement_iron_man_2 = "ACHIEVEMENT_ID_IRON_MAN_2";
	public const string achievement_pyromancer_2 = "ACHIEVEMENT_ID_PYROMANCER_2";
	public const string achievement_pyromancer_3 = "ACHIEVEMENT_ID_PYROMANCER_3";
	public const string achievement_impatient_1 = "ACHIEVEMENT_ID_IMPATIENT_1";
	public const string achievement_impatient_2 = "ACHIEVEMENT_ID_IMPATIENT_2";
	public const string achievement_impatient_3 = "ACHIEVEMENT_ID_IMPATIENT_3";
	public const string achievement_pyromancer_1 = "ACHIEVEMENT_ID_PYROMANCER_1";
	public const string achievement_alchemist_1 = "ACHIEVEMENT_ID_ALCHEMIST_1";
	public const string achievement_alchemist_2 = "ACHIEVEMENT_ID_ALCHEMIST_2";
	public const string achievement_alchemist_3 = "ACHIEVEMENT_ID_ALCHEMIST_3";
	public const string achievement_immortal_1 = "ACHIEVEMENT_ID_IMMORTAL_1";
	public const string achievement_immortal_2 = "ACHIEVEMENT_ID_IMMORTAL_2";
	public const string achievement_immortal_3 = "ACHIEVEMENT_ID_IMMORTAL_3";
	public const string achievement_mastery_1 = "ACHIEVEMENT_ID_MASTERY_1";
	public const string achievement_mastery_2 = "ACHIEVEMENT_ID_MASTERY_2";
	public const string achievement_mastery_3 = "ACHIEVEMENT_ID_MASTERY_3";
	public const string leaderboard_total_shots = "LEADERBOARD_ID_TOTAL_SHOTS";
	public const string achievement_professional_1 = "ACHIEVEMENT_ID_PROFESSIONAL_1";
	public const string achievement_professional_2 = "ACHIEVEMENT_ID_PROFESSIONAL_2";
	public const string achievement_professional_3 = "ACHIEVEMENT_ID_PROFESSIONAL_3";
	public const string achievement_sniper_1 = "ACHIEVEMENT_ID_SNIPER_1";
	public const string achievement_sniper_2 = "ACHIEVEMENT_ID_SNIPER_2";
	public const string achievement_sniper_3 = "ACHIEVEMENT_ID_SNIPER_3";
	public const string achievement_iron_man_3 = "ACHIEVEMENT_ID_IRON_MAN_3";
	public const string leaderboard_total_enemies_killed = "LEADERBOARD_ID_TOTAL_ENEMIES_KILLED";
	public const string achievement_ghost_hunter_1 = "ACHIEVEMENT_ID_GHOST_HUNTER_1";
	public const string achievement_ghost_hunter_2 = "ACHIEVEMENT_ID_GHOST_HUNTER_2";
	public const string achievement_ghost_hunter_3 = "ACHIEVEMENT_ID_GHOST_HUNTER_3";
}
