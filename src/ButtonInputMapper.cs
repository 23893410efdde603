using UnityEngine;

/// <summary>
/// Lets a gamepad or keyboard action press this NGUI button: the action's press and release are
/// sent as OnPress(true) and OnPress(false). Disabling the component stops the mapping.
/// </summary>
public class ButtonInputMapper : MonoBehaviour {

	public InputAction.Action action;

	private void Update() {
		if (InputAction.GetButtonDown(action)) {
			SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		}
		if (InputAction.GetButtonUp(action)) {
			SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		}
	}
}
