/*
 * On release, loads the configured first level, then marks the game as continued in the persistent
 * game state.
 */
using UnityEngine;

public class StartFirstGameButton : MonoBehaviour {

    void OnPress(bool isDown) {
        if (isDown == false) {
            string levelToLoad = PersistentManager<LevelManager>.Instance.firstLevelName;
            PersistentManager<LevelManager>.Instance.LoadLevel(levelToLoad);
            PersistentManager<PersistentGameStateManager>.Instance.GameIsContinued = true;
        }
    }
}
