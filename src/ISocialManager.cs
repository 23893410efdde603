/// <summary>
/// A platform's social service (SteamAchievements on desktop), which GameCenterController passes
/// achievements to. Achievement ids given to it are already platform dependent.
/// </summary>
public interface ISocialManager {
	bool IsUserAuthenticated();
	void CompleteAchievement(string achievementId);
	void ReportScore(long score, string scoreId);
	/// <summary>
	/// Signs the player in; a signed-in manager then syncs through GameCenterController.
	/// </summary>
	void Authenticate();
	void ShowAchievementsWindow();
	void ShowLeaderboardWindow();
	void ResetAchievements();
	void SyncAchievements(GameCenterController gameCenterController);
	void SyncLeaderBoards(GameCenterController gameCenterController);
}
