/*
 * Switches the hangar button's look, and the list controller's hover flag, depending on whether
 * the levels object is the current UI selection. The isSelected argument is ignored.
 */
using UnityEngine;

public class LevelListSelection : MonoBehaviour {

    public GameObject hangar;

    public GameObject levels;

    public LevelListControllerPC controller;

    private GameObject _selectedObj;

    public void OnSelect(bool isSelected) {
        // When the list has the selection, the hangar button is drawn normal and the list shows
        // hover. Otherwise the hangar button is drawn hovered and the list hover is cleared. The
        // true argument applies each state at once.
        if (this.levels == UICamera.selectedObject) {
            this.hangar.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
            this.hangar.GetComponent<UIButtonColor>().SetState(UIButtonColor.State.Normal, true);
            controller.SetHover(true);
        } else {
            this.hangar.GetComponent<UIButton>().SetState(UIButtonColor.State.Hover, true);
            this.hangar.GetComponent<UIButtonColor>().SetState(UIButtonColor.State.Hover, true);
            controller.SetHover(false);
        }
    }
}
