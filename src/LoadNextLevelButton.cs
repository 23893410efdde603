/*
 * On release, loads the level that follows the current one. Start hides the button when the
 * current level has no next level.
 */
using UnityEngine;

public class LoadNextLevelButton : MonoBehaviour {

	void Start () {
		// With no next level, the object is deactivated, so it gets no presses.
		if (string.IsNullOrEmpty(PersistentManager<LevelManager>.Instance.CurrentLevelConfig.nextLevel)) {
			this.gameObject.SetActive(false);
		}
	}
	
	void OnPress(bool isDown) {
		if (isDown == false) {
            // load the level following the current one
            string levelToLoad = PersistentManager<LevelManager>.Instance.CurrentLevelConfig.nextLevel;
            PersistentManager<LevelManager>.Instance.LoadLevel(levelToLoad);
        }
	}
}
