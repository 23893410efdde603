/*
 * Hides this menu and shows a submenu on release, or on key-up of triggerKey.
 */
using UnityEngine;

public class MenuOpenButton : MonoBehaviour {
	
	public GameObject subMenu;
	public GameObject thisMenu;
	public KeyCode triggerKey;
	
	void OnPress(bool isPressed) {
		if (!isPressed) {
            this.thisMenu.SetActive(false);
            this.subMenu.SetActive(true);
		}
	}
	
	void Update() {
		// default(KeyCode) is KeyCode.None, so leaving triggerKey unset turns off the keyboard
		// shortcut.
		if (triggerKey != default(KeyCode) && Input.GetKeyUp(triggerKey)) {
			OnPress (false);
		}
	}
}
