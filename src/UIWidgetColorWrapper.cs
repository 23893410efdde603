using UnityEngine;

/// <summary>
/// Exposes the colour of the NGUI widget on this object as a `color` property, so HOTween can tween
/// it by name.
/// </summary>
public class UIWidgetColorWrapper : MonoBehaviour {

	private UIWidget _widget;

	public Color color {
		get { return _widget.color; }
		set { _widget.color = value; }
	}

	private void Awake() {
		_widget = GetComponent<UIWidget>();
	}
}
