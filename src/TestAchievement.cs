/*
 * Debug GUI with two buttons: one resets all achievements, and the other completes the achievement
 * whose id is set in achievementId.
 */
using UnityEngine;

public class TestAchievement : MonoBehaviour {

    public string achievementId;

	void OnGUI () {
        if (GUILayout.Button("Reset")) {
            PersistentManager<GameCenterController>.Instance.ResetAchievements();
        }
        if (GUILayout.Button("test ach: " + achievementId)) {
            PersistentManager<GameCenterController>.Instance.CompleteAchievement(achievementId);
        }
    }	
}
