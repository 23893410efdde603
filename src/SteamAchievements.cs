/*
 * Implements the social-manager interface with mostly empty members, so reporting scores, showing
 * windows and completing achievements do nothing here. Authentication always reports false.
 * Authenticate and SyncAchievements both hand work back to GameCenterController: the first goes
 * through the persistent singleton, the second through the controller passed in.
 */
using UnityEngine;

public class SteamAchievements : MonoBehaviour, ISocialManager {
    #region implemented abstract members of ISocialManager

    /// <summary>
    /// Always false, so callers that check authentication see this manager as signed out.
    /// </summary>
    public bool IsUserAuthenticated() {
        return false;
    }

    public void CompleteAchievement (string achievementId) {
    }

    public void ReportScore (long score, string scoreId) {
    }

    public void Authenticate() {
        PersistentManager<GameCenterController>.Instance.SyncAchievements();
    }

    public void ShowAchievementsWindow() {
    }

    public void ShowLeaderboardWindow() {
    }

    public void ResetAchievements() {
    }

    public AchievementConfig achievementConfig;

	private bool _requestedStats;
	private bool _statsValid;

	private bool _storeStats;
	
	public void SyncAchievements(GameCenterController gameCeneterController) {
        gameCeneterController.DefaultAchievementSync();
	}

    public void SyncLeaderBoards(GameCenterController gameCenterController) {
    }
    #endregion
}
