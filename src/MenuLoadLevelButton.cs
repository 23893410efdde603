/*
 * On press down, loads the level the list is showing, but only if that level is unlocked, and logs
 * its start first. The IsAndroidTV flag picks which list controller Awake fetches and which one
 * OnPress reads. On that platform the controller's Selected flag must also be set; elsewhere
 * loading is always requested.
 */
using UnityEngine;

public class MenuLoadLevelButton : MonoBehaviour {

    public GameObject menuLevelList;

    LevelListControllerPC _TVlevelListController;
    LevelListController _levelListController;

    void Awake() {
        if (PersistentManager<PersistentGameStateManager>.Instance.IsAndroidTV) {
            _TVlevelListController = this.menuLevelList.GetComponent<LevelListControllerPC>();
        } else {
            _levelListController = this.menuLevelList.GetComponent<LevelListController>();
        }
    }

    void OnPress(bool isDown) {
        if (isDown) {
            if (PersistentManager<PersistentGameStateManager>.Instance.IsAndroidTV) {
                this.Press(_TVlevelListController.CurrentShowedLevel.level, _TVlevelListController.Selected);
            } else {
                this.Press(_levelListController.CurrentShowedLevel.level, true);
            }
        }
    }

    void Press(string level, bool load) {
        // Locked levels are ignored, so neither the analytics event nor the load happens.
        if (PersistentManager<PersistentGameStateManager>.Instance.IsLeveUnlocked(level) && load) {
            PersistentManager<AnalyticsManager>.Instance.LogStartLevelEvent(level);
            PersistentManager<LevelManager>.Instance.LoadLevel(level);
        }
    }
}
