using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Tween helpers for whole GUI hierarchies.
/// </summary>
public static class GUIComponentTween {

	/// <summary>
	/// A paused sequence that fades every widget under root to alpha 0 in time seconds, then
	/// destroys root; the caller plays it.
	/// </summary>
	public static Sequence FadeOutAndDestroyRoot(GameObject root, float time) {
		Sequence sequence = new Sequence();
		foreach (UIWidget widget in root.GetComponentsInChildren<UIWidget>()) {
			sequence.Insert(0, HOTween.To(widget, time, new TweenParms().Prop("alpha", 0f)));
		}
		sequence.InsertCallback(time, () => Object.Destroy(root));
		return sequence;
	}
}
