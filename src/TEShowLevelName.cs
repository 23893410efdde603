/*
 * Shows the current level's localized name on this object's label: it fades in over fadeTime,
 * holds for solidTime and fades out, after which the label is disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using AmpUnityTimeline;

public class TEShowLevelName : TimelineEvent 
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
		_label.text = PersistentManager<LocalizationManager>.Instance.GetLocalizedText(PersistentManager<LevelManager>.Instance.CurrentLevelConfig.nameTag);
		HOTween.To(_label, fadeTime, new TweenParms().Prop("alpha", 1f).OnComplete(delegate
		{
			// The hold and fade-out start only while the object is active, since a coroutine
			// cannot start on an inactive object.
			if (gameObject.activeSelf)
			{
				StartCoroutine(Wait());
			}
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
		// Seeking to any time after the start deactivates the whole object, so a jump past the
		// start does not show the name.
		if (localTime > 0f)
		{
			gameObject.SetActive(false);
		}
	}

	public override float GetDuration(int actionId)
	{
		return 0f;
	}
}
