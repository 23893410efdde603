using UnityEngine;

/// <summary>
/// Page button of the control-help screens: on release it shows its page and hides the other.
/// </summary>
public class SlideButton : MonoBehaviour {

	public GameObject pageToShow;
	public GameObject pageToHide;

	private void OnPress(bool isPressed) {
		if (!isPressed) {
			pageToHide.SetActive(false);
			pageToShow.SetActive(true);
		}
	}
}
