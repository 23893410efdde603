/*
 * Fades in the localized end-game text on this object's label when the event starts, holds it for
 * solidTime, fades it out and then disables the label. The tweens chain through OnComplete
 * callbacks, so the display lasts twice fadeTime plus solidTime while GetDuration reports zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using AmpUnityTimeline;

public class TEShowEndGameLabel : TimelineEvent 
{
	public float fadeTime;

	public float solidTime;

	protected UILabel _label;

	protected override void Awake()
	{
		base.Awake();
		_label = GetComponent<UILabel>();
		_label.enabled = false;
	}

	public override void StartEvent(int actionId)
	{
		_label.enabled = true;
		_label.alpha = 0f;
		_label.text = PersistentManager<LocalizationManager>.Instance.GetLocalizedText("END_GAME");
		HOTween.To(_label, fadeTime, new TweenParms().Prop("alpha", 1f).OnComplete(delegate
		{
			StartCoroutine(Wait());
		}));
	}

	private IEnumerator Wait()
	{
		yield return new WaitForSeconds(solidTime);
		HOTween.To(_label, fadeTime, new TweenParms().Prop("alpha", 0f).OnComplete(delegate
		{
			_label.enabled = false;
		}));
	}

	public override void EditorUpdate(int actionId, float localTime)
	{
	}

	public override void EditorStartEvent(int actionId)
	{
	}

	public override void UpdateTo(int actionId, float localTime)
	{
	}

	public override float GetDuration(int actionId)
	{
		return 0f;
	}
}
