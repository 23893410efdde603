using System;
using UnityEngine;

/// <summary>
/// Modal yes/no box. Its yes button (wired to Confirm) answers like an NGUI release, isDown false,
/// which the callers read as "confirmed"; Cancel just closes the box. The caller closes the box
/// after a confirmation, or leaves it to the level load.
/// </summary>
public class GenericConfirmationBox : MonoBehaviour {

	public UILabel label;

	private Action<bool> _onResult;

	/// <summary>
	/// Keeps the text the label already has.
	/// </summary>
	public void Show(Action<bool> onResult) {
		_onResult = onResult;
		gameObject.SetActive(true);
	}

	public void Show(string text, Action<bool> onResult) {
		label.text = text;
		Show(onResult);
	}

	public void Close() {
		gameObject.SetActive(false);
	}

	public void Confirm() {
		_onResult(false);
	}

	public void Cancel() {
		Close();
	}
}
