using UnityEngine;

/// <summary>
/// The game's one door to achievements (TEShowChoices, ResetAchievementsButton and
/// TECompleteAchievement come here too): keeps each achievement's flag in
/// PersistentGameStateManager and passes it, under its platform id, to the social manager the
/// scene gives it.
/// </summary>
public class GameCenterController : PersistentManager<GameCenterController> {

	public AchievementConfig achievementConfig;

	/// <summary>
	/// A component implementing ISocialManager (SteamAchievements on desktop); Unity serializes no
	/// interface fields.
	/// </summary>
	public MonoBehaviour socialManager;

	private ISocialManager Social {
		get { return (ISocialManager)socialManager; }
	}

	/// <summary>
	/// Signing in syncs the achievements earned before.
	/// </summary>
	void Start() {
		Social.Authenticate();
	}

	/// <summary>
	/// Saved at once; reported only to a signed-in player, and the sync after signing in reports
	/// the rest.
	/// </summary>
	public void CompleteAchievement(string achievementId) {
		PersistentManager<PersistentGameStateManager>.Instance.CompleteAchievement(achievementId);
		if (Social.IsUserAuthenticated()) {
			Social.CompleteAchievement(achievementConfig.GetPlatformDependentId(achievementId));
		}
	}

	public void ResetAchievements() {
		foreach (AchievementConfig.Definition definition in achievementConfig.achievementConfig) {
			PersistentManager<PersistentGameStateManager>.Instance.ResetAchievement(definition.id);
		}
		Social.ResetAchievements();
	}

	public void SyncAchievements() {
		Social.SyncAchievements(this);
	}

	/// <summary>
	/// Reports every achievement completed in the saved state to the social manager.
	/// </summary>
	public void DefaultAchievementSync() {
		foreach (AchievementConfig.Definition definition in achievementConfig.achievementConfig) {
			if (PersistentManager<PersistentGameStateManager>.Instance.IsAchievementCompleted(definition.id)) {
				Social.CompleteAchievement(achievementConfig.GetPlatformDependentId(definition.id));
			}
		}
	}
}
