using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Speaker portrait of the dialogue HUD (the UISprite on this object): fades in and out, and shows
/// radio noise (a flickering overlay sprite) between speakers.
/// </summary>
public class CommunicatorIcon : MonoBehaviour {

	/// <summary>
	/// How long the noise shows between two speakers; TEShowDialogue waits this long.
	/// </summary>
	public float noiseShowTime = 0.5f;
	public float fadeTime = 0.3f;
	public UISprite noise;
	public float noiseFlickerTime = 0.05f;

	private UISprite _sprite;
	private Tweener _fade;
	private Tweener _noise;

	private void Awake() {
		_sprite = GetComponent<UISprite>();
	}

	public void ChangeCommunicatorSpriteName(string spriteName) {
		_sprite.spriteName = spriteName;
	}

	public void AnimateFadeIn() {
		Fade(1f);
	}

	public void AnimateFadeOut() {
		Fade(0f);
	}

	/// <summary>
	/// A new fade replaces one still running.
	/// </summary>
	private void Fade(float alpha) {
		if (_fade != null) {
			_fade.Kill();
		}
		_fade = HOTween.To(_sprite, fadeTime, new TweenParms().Prop("alpha", alpha));
	}

	public void AnimateLoopNoise() {
		StopLoopNoise();
		noise.alpha = 0f;
		_noise = HOTween.To(noise, noiseFlickerTime, new TweenParms().Prop("alpha", 1f).Loops(-1, LoopType.Yoyo));
	}

	public void StopLoopNoise() {
		if (_noise != null) {
			_noise.Kill();
		}
		noise.alpha = 0f;
	}
}
