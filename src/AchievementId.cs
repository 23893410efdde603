/// <summary>
/// Achievements a timeline can grant (TECompleteAchievement). A name is the id used by
/// AchievementConfig and the saved state; values count up from zero with no gaps.
/// </summary>
public enum AchievementId {
	FIRST_MISSION,
	FRIGATE_DESTROYED,
	BOSS_DESTROYED,
	GAME_COMPLETED
}
