using UnityEngine;

/// <summary>
/// The first step of the cutscene skip: a release raises PressedEvent, and TEShowSkipCutscene then
/// reveals the SkipCutsceneButton.
/// </summary>
public class EnableSkippingButton : MonoBehaviour {

	public delegate void PressedHandler(EnableSkippingButton button);

	public event PressedHandler PressedEvent = delegate {};

	private void OnPress(bool isPressed) {
		if (!isPressed) {
			PressedEvent(this);
		}
	}
}
