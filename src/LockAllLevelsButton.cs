/*
 * On press down, relocks all levels and rebuilds the level list menu.
 */
using UnityEngine;

public class LockAllLevelsButton : MonoBehaviour {

    public GameObject menuLevelList;
    private LevelListController _levelListController;

    void Awake() {
        _levelListController = this.menuLevelList.GetComponent<LevelListController>();
    }

    void OnPress(bool isDown) {
        if (isDown) {
            // Lock state is reset first, so InitMenuState builds the menu from the new state.
            PersistentManager<PersistentGameStateManager>.Instance.InitLevelLockState();
            _levelListController.InitMenuState();
        }
    }
}
