using UnityEngine;

/// <summary>
/// The skip button of the cutscene skip panel: a release raises PressedEvent. TEShowSkipCutscene
/// shows it, hides it and turns its collider on and off.
/// </summary>
public class SkipCutsceneButton : MonoBehaviour {

	public delegate void PressedHandler(SkipCutsceneButton button);

	public event PressedHandler PressedEvent = delegate {};

	private void OnPress(bool isPressed) {
		if (!isPressed) {
			PressedEvent(this);
		}
	}
}
