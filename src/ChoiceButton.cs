using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// One button of the story-choice panel (TEShowChoices). A release raises PressedEvent in every
/// state; TEShowChoices decides what the press does, e.g. a LOCKED button's first press only
/// unlocks it. The state persists between choice events.
/// </summary>
public class ChoiceButton : MonoBehaviour {

	public delegate void PressedHandler(ChoiceButton button);

	public enum State {
		LOCKED,
		NORMAL,
		SELECTED,
		UNLOCKED
	}

	public event PressedHandler PressedEvent = delegate {};

	public UISprite background;
	public UILabel label;

	/// <summary>
	/// Background sprite and label colour per state, in State order.
	/// </summary>
	public string[] stateSprites;
	public Color[] labelColors;

	public State startState = State.NORMAL;
	public float fadeTime = 0.5f;

	private State _state;

	public State ButtonState {
		get { return _state; }
	}

	public ChoiceConfig.Definition ChoiceDefinition { get; set; }

	/// <summary>
	/// Set by TEShowChoices once it has subscribed, so buttons shared by several choice events are
	/// subscribed once.
	/// </summary>
	public bool EventAdded { get; set; }

	private void Awake() {
		SetState(startState);
	}

	public void SetState(State state) {
		_state = state;
		background.spriteName = stateSprites[(int)state];
		label.color = labelColors[(int)state];
	}

	public void FadeIn() {
		Fade(1f);
	}

	public void FadeOut() {
		Fade(0f);
	}

	private void Fade(float alpha) {
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>()) {
			HOTween.To(widget, fadeTime, new TweenParms().Prop("alpha", alpha));
		}
	}

	private void OnPress(bool isPressed) {
		if (!isPressed) {
			PressedEvent(this);
		}
	}
}
