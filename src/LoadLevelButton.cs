/*
 * Starts a level and logs the start, either right away or after a confirmation box. An empty or
 * null levelToLoad means the current level.
 */
using UnityEngine;

public class LoadLevelButton : MonoBehaviour {
	
	public string levelToLoad;

    public GenericConfirmationBox confirmationBox;
	
	void OnPress(bool isDown) {
        // With a box set, only a release opens it, passing OnLoadLevel as the callback. A press
        // down falls into the else branch, where OnLoadLevel(true) does nothing.
        if (confirmationBox && !isDown) {
			// show your confirmation popup
	        confirmationBox.Show(OnLoadLevel);
        } else {
            // skip the confirmation step
            OnLoadLevel(isDown);
        }
    }
	
	void OnLoadLevel(bool isDown) {
		if (!isDown) {
	        // A null or empty name reloads the current level. Any other name loads that level. In
	        // both cases the analytics start event comes after the load call.
	        if (levelToLoad == null || levelToLoad == string.Empty) {
	            // load current level
	            PersistentManager<LevelManager>.Instance.LoadCurrentLevel();
                PersistentManager<AnalyticsManager>.Instance.LogStartLevelEvent(PersistentManager<LevelManager>.Instance.CurrentLevel);
	        } else {
	            // load specified level
	            PersistentManager<LevelManager>.Instance.LoadLevel(levelToLoad);
                PersistentManager<AnalyticsManager>.Instance.LogStartLevelEvent(levelToLoad);
	        }
        }
	}
}
