/*
 * Every frame, shows each level button only while the level named by its LoadLevelButton is
 * unlocked.
 */
using UnityEngine;

public class ShowLevelController : MonoBehaviour {

    public GameObject[] levelButtons;

	void Update () {
        showLevels();
	}

    private void showLevels() {
        foreach (GameObject levelButton in levelButtons) {
            // Each entry needs a LoadLevelButton component; without one the lookup returns null.
            if (!PersistentManager<PersistentGameStateManager>.Instance.IsLeveUnlocked(levelButton.GetComponent<LoadLevelButton>().levelToLoad)) {
                levelButton.SetActive(false);
            } else {
                levelButton.SetActive(true);
            }
        }
    }

}
