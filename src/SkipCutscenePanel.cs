/*
 * Tweens the panel's color wrapper on time-scale-independent updates, so it also runs with time
 * scale at zero. FadeOut drives it to opaque white and FadeIn to fully transparent white, each
 * over tweenTime.
 */
using UnityEngine;
using Holoville.HOTween;

public class SkipCutscenePanel : MonoBehaviour {

    public float tweenTime;

    public void FadeOut() {
        UIWidgetColorWrapper colorWRapper = GetComponent<UIWidgetColorWrapper>();
        HOTween.To(colorWRapper, this.tweenTime, new TweenParms().Prop("color", new Color(1, 1, 1, 1)).UpdateType(UpdateType.TimeScaleIndependentUpdate));
    }
    public void FadeIn() {
        UIWidgetColorWrapper colorWRapper = GetComponent<UIWidgetColorWrapper>();
        HOTween.To(colorWRapper, this.tweenTime, new TweenParms().Prop("color", new Color(1, 1, 1, 0)).UpdateType(UpdateType.TimeScaleIndependentUpdate));
    }
}
