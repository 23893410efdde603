using UnityEngine;

/// <summary>
/// Puts the HUD buttons on the other side of the screen for left-hand steering: with the
/// B_LEFT_HAND_STEER option on, each button's x is mirrored around its parent, otherwise the
/// buttons keep their layout positions.
/// </summary>
public class ButtonsSteerSwitch : MonoBehaviour {

	public Transform[] buttons;

	private Vector3[] _layoutPositions;

	private void Awake() {
		_layoutPositions = new Vector3[buttons.Length];
		for (int i = 0; i < buttons.Length; i++) {
			_layoutPositions[i] = buttons[i].localPosition;
		}
	}

	public void CheckUpdateAlignment() {
		bool leftHand = PersistentManager<OptionsManager>.Instance.GetBool(OptionsManager.Option.B_LEFT_HAND_STEER);
		for (int i = 0; i < buttons.Length; i++) {
			Vector3 position = _layoutPositions[i];
			if (leftHand) {
				position.x = -position.x;
			}
			buttons[i].localPosition = position;
		}
	}
}
