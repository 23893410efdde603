/*
 * Shows either the keyboard or the gamepad controls panel. OnEnable applies the current
 * UseController value. The ControllerStateChanged handler, added in Awake, applies each later
 * change.
 */
using UnityEngine;

public class StandaloneControls : MonoBehaviour {
    
    public GameObject keyboard;
    public GameObject gamepad;

    void Awake() {
        PersistentManager<GameStateManager>.Instance.ControllerStateChanged += HandleControllerStateChanged;
    }

    void OnDestroy() {
        // The handler is not removed when GameStateManager has no instance.
        if (!PersistentManager<GameStateManager>.HasInstance) {
            return;
        }
        PersistentManager<GameStateManager>.Instance.ControllerStateChanged -= HandleControllerStateChanged;
    }

    void HandleControllerStateChanged(bool hasController) {
        // Exactly one of the two panels is left active in either case.
        if (hasController) {
            this.keyboard.SetActive(false);
            this.gamepad.SetActive(true);
        } else {
            this.keyboard.SetActive(true);
            this.gamepad.SetActive(false);
        }
    }

    void OnEnable() {
        Select();
    }

    private void Select() {
        if (PersistentManager<GameStateManager>.Instance.UseController) {
            this.keyboard.SetActive(false);
            this.gamepad.SetActive(true);
        } else {
            this.keyboard.SetActive(true);
            this.gamepad.SetActive(false);
        }
    }
}
