using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// The aiming dot of the HUD: sized by the auto-aim cone and shown only while the main camera is
/// active.
/// </summary>
public class AimingDot : Manager<AimingDot> {

	public UIWidget dot;

	public float fadeTime = 0.3f;

	private bool _on = true;

	/// <summary>
	/// The radius is in the widget's pixels.
	/// </summary>
	public void Initialize(float radius) {
		dot.width = Mathf.RoundToInt(radius * 2f);
		dot.height = dot.width;
	}

	/// <summary>
	/// Shows or hides the dot, at once or with a fade; without force, a dot already in that state is
	/// left alone.
	/// </summary>
	public void TurnDot(bool on, bool instant, bool force) {
		if (on == _on && !force) return;
		_on = on;
		float alpha = on ? 1f : 0f;
		if (instant) {
			dot.alpha = alpha;
		} else {
			HOTween.To(dot, fadeTime, new TweenParms().Prop("alpha", alpha));
		}
	}
}
