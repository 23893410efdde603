/*
 * On release, loads the newest unlocked level named by the persistent game state. Start does
 * nothing.
 */
using UnityEngine;

public class LoadNewestLevelButton : MonoBehaviour {

    void Start() {
    }

    void OnPress(bool isDown) {
        if (isDown == false) {
            // load the newest unlocked level
            string levelToLoad = PersistentManager<PersistentGameStateManager>.Instance.NewestUnlockedLevelName;
            PersistentManager<LevelManager>.Instance.LoadLevel(levelToLoad);
        }
    }
}
