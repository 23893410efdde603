/*
 * Plays a dialogue's lines with voice-over, a text label and a communicator icon when the timeline
 * event starts. Each StartEvent stops the current DialCoroutine and starts a new one; action -1
 * only stops, and checkpoint restore, objective failure and player death send that stop too.
 * Playback skips lines that ended before the timeline's local time, using the timing GetDuration
 * counts: each line's duration plus its delay, plus the icon's noise time when the next line has
 * another speaker. The label's alpha follows the dialogue option, so lines and voice still play
 * with the text hidden.
 */
using System.Collections;
using System.Collections.Generic;
using AmpUnityTimeline;
using UnityEngine;

public class TEShowDialogue : TimelineEvent
{
	/// <summary>
	/// One playback run that Stop can end: Play checks _isRunning after every wait and breaks out
	/// once it is cleared.
	/// </summary>
	protected class DialCoroutine
	{
		protected bool _isRunning;

		protected TEShowDialogue _parent;

		public DialCoroutine(TEShowDialogue parent)
		{
			_parent = parent;
		}

		public void Stop()
		{
			// Cleanup runs only while playback is active, so stopping a finished or never-started
			// run leaves the label and icon alone.
			if (_isRunning)
			{
				_parent.communicatorIcon.AnimateFadeOut();
				_parent.communicatorIcon.StopLoopNoise();
				_parent.dialogueLabel.text = string.Empty;
				_parent.dialogueLabel.enabled = false;
				_parent.VOPlayer.Stop();
			}
			_isRunning = false;
		}

		public IEnumerator Play(Dialogue dialogue)
		{
			// Voice-over loads in a separate coroutine while lines play, and is unloaded when Play
			// ends, including after a Stop.
			_parent.StartCoroutine(dialogue.LoadVOCoroutine());
			_parent.communicatorIcon.gameObject.SetActive(true);
			_parent.dialogueLabel.enabled = true;
			_isRunning = true;
			float t = 0f;
			int dialogueIndex = 0;
			foreach (Dialogue.DialogueElement d in dialogue.GetDialogueItems())
			{
				if (!_isRunning)
				{
					break;
				}
				// t is the time this line starts; the line is skipped when it ends, plus a 0.25 s
				// margin, before LocalTime. Example: t 4, duration 3 and LocalTime 8 give 7.25 <
				// 8, so it is skipped.
				if (!(t + dialogue.GetDuration(d) + 0.25f < _parent.LocalTime))
				{
					_parent.dialogueLabel.text = _parent.GetDialogueText(d);
					_parent.VOPlayer.PlayClip(dialogue.GetVO(d), false);
					_parent.communicatorIcon.ChangeCommunicatorSpriteName(PersistentManager<GameStateManager>.Instance.dialogueConfig.GetIconName(d.characterId));
					_parent.communicatorIcon.AnimateFadeIn();
					yield return new WaitForSeconds(dialogue.GetDuration(d));
					if (!_isRunning)
					{
						break;
					}
					_parent.dialogueLabel.text = string.Empty;
					yield return new WaitForSeconds(_parent.GetItemDelay(d));
					if (!_isRunning)
					{
						break;
					}
					if (_parent.IsNextCharacterDifferent(dialogue, d, dialogueIndex))
					{
						_parent.communicatorIcon.AnimateLoopNoise();
						yield return new WaitForSeconds(_parent.communicatorIcon.noiseShowTime);
						if (!_isRunning)
						{
							break;
						}
						_parent.communicatorIcon.StopLoopNoise();
					}
					// After the last line the icon shows noise for noiseShowTime and then fades
					// out.
					if (d == dialogue.GetDialogueItems()[dialogue.GetDialogueItems().Count - 1])
					{
						_parent.communicatorIcon.AnimateLoopNoise();
						yield return new WaitForSeconds(_parent.communicatorIcon.noiseShowTime);
						if (!_isRunning)
						{
							break;
						}
						_parent.communicatorIcon.AnimateFadeOut();
					}
				}
				// Every line advances t by duration plus delay, plus the noise time on a speaker
				// change, as GetDuration counts them.
				t += dialogue.GetDuration(d) + _parent.GetItemDelay(d);
				if (_parent.IsNextCharacterDifferent(dialogue, d, dialogueIndex))
				{
					t += _parent.communicatorIcon.noiseShowTime;
				}
				dialogueIndex++;
			}
			// Skipped after a Stop, which has already cleared the label and icon.
			if (_isRunning)
			{
				_parent.communicatorIcon.StopLoopNoise();
				_parent.dialogueLabel.enabled = false;
			}
			dialogue.UnloadVO();
			_isRunning = false;
		}
	}

	public List<Dialogue> dialogueList;

	public UILabel dialogueLabel;

	/// <summary>
	/// When true, Awake loads every dialogue's voice-over ahead of time; Play also starts loading
	/// the one it plays.
	/// </summary>
	public bool preloadVO = true;

	public CommunicatorIcon communicatorIcon;

	protected SoundPlayer _voPlayer;

	protected DialCoroutine _coroutine;

	protected bool _showDialogue;

	protected bool _running = true;

	public float LocalTime
	{
		get
		{
			return _localTime;
		}
	}

	protected SoundPlayer VOPlayer
	{
		get
		{
			if (!_voPlayer)
			{
				// Found again by the VoiceSource tag whenever the cached player is missing or
				// destroyed.
				_voPlayer = GameObject.FindGameObjectWithTag("VoiceSource").GetComponent<SoundPlayer>();
			}
			return _voPlayer;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		if (preloadVO)
		{
			foreach (Dialogue dialogue in dialogueList)
			{
				dialogue.LoadVO(false);
			}
		}
		_voPlayer = GameObject.FindGameObjectWithTag("VoiceSource").GetComponent<SoundPlayer>();
		PersistentManager<OptionsManager>.Instance.OptionChanged += OptionChanged;
		_showDialogue = PersistentManager<OptionsManager>.Instance.GetBool(OptionsManager.Option.B_DIALOGUES);
		if (_showDialogue)
		{
			dialogueLabel.alpha = 1f;
		}
		else
		{
			dialogueLabel.alpha = 0f;
		}
		// All three notifications stop any playing dialogue through the -1 action.
		NotificationManager.Instance.AddListener(ProcessStopNotification, NotificationType.OnCheckpointRestored);
		NotificationManager.Instance.AddListener(ProcessStopNotification, NotificationType.OnObjectiveFailed);
		NotificationManager.Instance.AddListener(ProcessStopNotification, NotificationType.OnPlayerDeath);
	}

	private void OnDestroy()
	{
		// HasInstance is checked first so teardown does not touch a manager that no longer exists.
		if (NotificationManager.HasInstance)
		{
			NotificationManager.Instance.RemoveListener(ProcessStopNotification);
		}
		if (PersistentManager<OptionsManager>.HasInstance)
		{
			PersistentManager<OptionsManager>.Instance.OptionChanged -= OptionChanged;
		}
		if (_voPlayer)
		{
			_voPlayer.Stop();
		}
	}

	private void OptionChanged(OptionsManager.Option opt, object val)
	{
		if (opt == OptionsManager.Option.B_DIALOGUES)
		{
			_showDialogue = (bool)val;
			if (_showDialogue)
			{
				dialogueLabel.alpha = 1f;
			}
			else
			{
				dialogueLabel.alpha = 0f;
			}
		}
	}

	private void ProcessStopNotification(Notification note)
	{
		Stop();
	}

	public override void StartEvent(int actionId)
	{
		if (_coroutine != null)
		{
			// Clears the old run's _isRunning so its coroutine exits at its next check instead of
			// running alongside the new one.
			_coroutine.Stop();
		}
		if (actionId != -1)
		{
			_coroutine = new DialCoroutine(this);
			StartCoroutine(_coroutine.Play(dialogueList[actionId]));
		}
	}

	public override void EditorStartEvent(int actionId)
	{
	}

	public override void UpdateTo(int actionId, float localTime)
	{
	}

	public override float GetDuration(int actionId)
	{
		float duration = 0f;
		int elementIndex = 0;
		Dialogue dialogue = dialogueList[actionId];
		foreach (Dialogue.DialogueElement dialogueItem in dialogue.GetDialogueItems())
		{
			// Example: two 3 s lines with 0.5 s delays by different speakers and noiseShowTime 1
			// give 3.5 + 1 + 3.5 = 8 s; noise is counted only between lines, never after the last.
			duration += dialogue.GetDuration(dialogueItem) + GetItemDelay(dialogueItem);
			if (IsNextCharacterDifferent(dialogue, dialogueItem, elementIndex))
			{
				duration += communicatorIcon.noiseShowTime;
			}
			elementIndex++;
		}
		return duration;
	}

	public float GetItemDelay(Dialogue.DialogueElement item)
	{
		return item.delay;
	}

	public override void EditorUpdate(int actionId, float localTime)
	{
		Dialogue dialogue = dialogueList[actionId];
		// Past the end of the dialogue the label is cleared.
		if (localTime > GetDuration(actionId))
		{
			dialogueLabel.text = string.Empty;
			return;
		}
		float time = 0f;
		int elementIndex = 0;
		foreach (Dialogue.DialogueElement dialogueItem in dialogue.GetDialogueItems())
		{
			time += dialogue.GetDuration(dialogueItem) + GetItemDelay(dialogueItem);
			// In the editor the line shows during its duration and the label is empty during its
			// delay and the noise that follows it.
			if (localTime <= time - GetItemDelay(dialogueItem))
			{
				dialogueLabel.text = GetDialogueText(dialogueItem);
				break;
			}
			if (IsNextCharacterDifferent(dialogue, dialogueItem, elementIndex))
			{
				time += communicatorIcon.noiseShowTime;
			}
			if (localTime <= time)
			{
				dialogueLabel.text = string.Empty;
				break;
			}
			elementIndex++;
		}
	}

	public bool IsNextCharacterDifferent(Dialogue dialogue, Dialogue.DialogueElement d, int elementIndex)
	{
		// False for the last line, since there is no next one.
		return elementIndex + 1 < dialogue.GetDialogueItems().Count && dialogue.GetDialogueItems()[elementIndex + 1].characterId != d.characterId;
	}

	public string GetDialogueText(Dialogue.DialogueElement d)
	{
		return PersistentManager<LocalizationManager>.Instance.GetLocalizedText(d.characterId) + " : " + d.GetDialogueText();
	}

	public override Dictionary<int, string> Actions
	{
		get
		{
			Dictionary<int, string> actions = new Dictionary<int, string>();
			// Key -1 stops playback without starting another dialogue.
			actions[-1] = "Stop All";
			for (int i = 0; i < dialogueList.Count; i++)
			{
				actions[i] = dialogueList[i].name;
			}
			return actions;
		}
	}

	public override string GetName(int actionid)
	{
		// Indexes dialogueList directly, so it expects a dialogue index and does not name the -1
		// action.
		return dialogueList[actionid].name;
	}

	public override void Reset()
	{
		dialogueLabel.text = string.Empty;
	}

	public void Stop()
	{
		StartEvent(-1);
	}
}
