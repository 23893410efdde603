/*
 * A previous or next arrow for the level list. On release, it moves UI focus back to the levels
 * object and pages the list one way. The IsAndroidTV flag picks between two list controller types.
 * Start fetches only the matching one from menuLevelList and leaves the other null. OnPress checks
 * the same flag, so both places must agree.
 */
using UnityEngine;

public class LevelSlideButton : MonoBehaviour {

    public enum SlideDirection {PREV, NEXT};
    public SlideDirection slideDirection;

    public GameObject menuLevelList;
    public GameObject levels;

    private LevelListController _levelListController;
    private LevelListControllerPC _TVlevelListController;

    void Start() {
        if (PersistentManager<PersistentGameStateManager>.Instance.IsAndroidTV) {
            _TVlevelListController = this.menuLevelList.GetComponent<LevelListControllerPC>();
        } else {
            _levelListController = this.menuLevelList.GetComponent<LevelListController>();
        }
    }

    void OnPress(bool isPressed) {
        if (!isPressed) {
			// Selection goes back to the levels object before paging, so focus stays on the list
			// after the arrow is used.
			UICamera.selectedObject = levels;
            if (PersistentManager<PersistentGameStateManager>.Instance.IsAndroidTV) {
                if (this.slideDirection == SlideDirection.NEXT) {
                    this._TVlevelListController.slidePageNext();
                } else if (this.slideDirection == SlideDirection.PREV) {
                    this._TVlevelListController.slidePagePrev();
                }
            } else {
                if (this.slideDirection == SlideDirection.NEXT) {
                    this._levelListController.slidePageNext();
                } else if (this.slideDirection == SlideDirection.PREV) {
                    this._levelListController.slidePagePrev();
                }
            }
        }
    }
}
