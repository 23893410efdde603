using UnityEngine;

/// <summary>
/// Starts the first level on release and marks the game as continued.
/// </summary>
public class StartFirstGameButton : MonoBehaviour {

    void OnPress(bool isDown) {
        if (isDown == false) {
            string levelToLoad = PersistentManager<LevelManager>.Instance.firstLevelName;
            // Loads a fixed level name, not the firstLevelName read above.
            PersistentManager<LevelManager>.Instance.LoadLevel("LV1_Opening");
            PersistentManager<PersistentGameStateManager>.Instance.GameIsContinued = true;
        }
    }
}
