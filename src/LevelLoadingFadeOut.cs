/*
 * Fades a sprite in to opaque white when the next level starts loading, a single time per
 * component.
 */
using UnityEngine;
using Holoville.HOTween;

public class LevelLoadingFadeOut : MonoBehaviour {
    private UISprite _spriteBackground;

    public float tweenTime = 1.5f;

    void Awake() {
        _spriteBackground = GetComponent<UISprite>();
        // FadeOut is subscribed here and removes itself when it runs.
        PersistentManager<LevelManager>.Instance.LevelLoading += FadeOut;
    }

    public void FadeOut() {
        _spriteBackground.enabled = true;
        // Independent of time scale, so the fade plays even with the game's time scale at zero.
        HOTween.To(_spriteBackground, tweenTime, new TweenParms().Prop("color", new Color(1, 1, 1, 1)).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        PersistentManager<LevelManager>.Instance.LevelLoading -= FadeOut;
    }
}
