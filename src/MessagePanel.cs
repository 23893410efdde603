using System.Collections;
using UnityEngine;

/// <summary>
/// HUD message line (on the object tagged "MessagePanel"): shows a text for showTime seconds; a new
/// message replaces the one showing and restarts the time.
/// </summary>
public class MessagePanel : MonoBehaviour {

	public UILabel label;
	public float showTime = 3f;

	public void ShowMessage(string text) {
		label.text = text;
		label.enabled = true;
		StopAllCoroutines();
		StartCoroutine(HideCoroutine());
	}

	private IEnumerator HideCoroutine() {
		yield return new WaitForSeconds(showTime);
		label.enabled = false;
	}
}
