/*
 * Reloads the current level on press down, not on release. It logs a level start and a restart
 * event, each with the level name.
 */
using UnityEngine;

public class RestartLevelButton : MonoBehaviour {

    void OnPress(bool isDown) {
        if (isDown == true) {
            // reload the current level
            PersistentManager<LevelManager>.Instance.LoadCurrentLevel();
            // CurrentLevel is read after LoadCurrentLevel for both analytics events.
            PersistentManager<AnalyticsManager>.Instance.LogStartLevelEvent(PersistentManager<LevelManager>.Instance.CurrentLevel);
            PersistentManager<AnalyticsManager>.Instance.LogEvent(AnalyticsManager.AnalyticsEvent.GAME_RESTART, "LEVEL",
                PersistentManager<LevelManager>.Instance.CurrentLevel);
        }
    }
}
