/*
 * Runs a timed choice: StartEvent fills the buttons with one group's definitions, the player may
 * select one, and when the countdown ends the selection, or else the default, is recorded in the
 * game state. A NORMAL button selects on one press, while a LOCKED button unlocks on the first
 * press and selects on the next. A warning shows while any button holds a choice already taken,
 * and the slider shrinks with the remaining time. After the choice is recorded, the spline paths
 * of the DecisionNodes found at Awake reread their nodes.
 */
using System.Collections.Generic;
using UnityEngine;
using AmpUnityTimeline;

public class TEShowChoices : TimelineEvent
{
	public List<ChoiceButton> buttons;

	public GameObject warningContainer;

	public float duration;

	public UISprite slider;

	/// <summary>
	/// Definition the countdown will record; null until a button is selected, in which case the
	/// default button's definition is used.
	/// </summary>
	protected ChoiceConfig.Definition _activeChoice;

	protected float _timeLeft;

	protected bool _running;

	protected List<SplinePath> _pathsToRefresh;

	protected ChoiceButton _defaultButton;

	protected float _startWidth;

	protected bool _fadingOut;

	protected override void Awake()
	{
		base.Awake();
		// Full slider width, shown while the whole duration remains.
		_startWidth = slider.width;
		_fadingOut = false;
		_pathsToRefresh = new List<SplinePath>();
		// Collected once here, so only nodes present in the scene at Awake are refreshed after a
		// choice.
		DecisionNode[] decisionNodes = FindObjectsOfType(typeof(DecisionNode)) as DecisionNode[];
		foreach (DecisionNode decisionNode in decisionNodes)
		{
			_pathsToRefresh.Add(decisionNode.splinePath);
		}
	}

	protected override void Start()
	{
		foreach (ChoiceButton button in buttons)
		{
			// EventAdded is stored on the button, so once it is set no further subscription is
			// made to that button.
			if (!button.EventAdded)
			{
				button.PressedEvent += HandleButtonPressedEvent;
				button.EventAdded = true;
			}
		}
	}

	private void CheckWarningNeed()
	{
		bool warningNeeded = false;
		foreach (ChoiceButton button in buttons)
		{
			if (button.ChoiceDefinition != null && PersistentManager<GameStateManager>.Instance.IsChoiceTaken(button.ChoiceDefinition.choiceId))
			{
				warningNeeded = true;
				break;
			}
		}
		// Once the countdown has ended the warning stays hidden whatever the buttons hold.
		if (_fadingOut)
		{
			warningNeeded = false;
		}
		warningContainer.SetActive(warningNeeded);
	}

	private void Update()
	{
		if (!_running)
		{
			return;
		}
		_timeLeft -= Time.deltaTime;
		// Maps remaining time to width, never below 8; for example duration 10, _startWidth 200
		// and 5 seconds left give (int)Lerp(8, 200, 0.5) = 104.
		slider.width = (int)Mathf.Lerp(8f, _startWidth, Mathf.Clamp01(_timeLeft / duration));
		if (!(_timeLeft <= 0f))
		{
			return;
		}
		_fadingOut = true;
		// The default is the last button whose definition is marked isDefault, or else the first
		// button.
		if (_activeChoice == null)
		{
			_activeChoice = _defaultButton.ChoiceDefinition;
			_defaultButton.SetState(ChoiceButton.State.SELECTED);
		}
		// _running is cleared below, so the choice is recorded once per StartEvent.
		PersistentManager<GameStateManager>.Instance.TakeChoice(_activeChoice.choiceId);
		if (!string.IsNullOrEmpty(_activeChoice.achievementId))
		{
			PersistentManager<GameCenterController>.Instance.CompleteAchievement(_activeChoice.achievementId);
		}
		_running = false;
		foreach (ChoiceButton button in buttons)
		{
			button.FadeOut();
		}
		slider.gameObject.SetActive(false);
		warningContainer.SetActive(false);
		foreach (SplinePath path in _pathsToRefresh)
		{
			path.ReadNodes();
		}
	}

	private void HandleButtonPressedEvent(ChoiceButton button)
	{
		if (button.ButtonState == ChoiceButton.State.NORMAL)
		{
			_activeChoice = button.ChoiceDefinition;
			foreach (ChoiceButton choiceButton in buttons)
			{
				choiceButton.SetState(ChoiceButton.State.NORMAL);
			}
			button.SetState(ChoiceButton.State.SELECTED);
		}
		else if (button.ButtonState != ChoiceButton.State.SELECTED)
		{
			if (button.ButtonState == ChoiceButton.State.LOCKED)
			{
				button.SetState(ChoiceButton.State.UNLOCKED);
			}
			else if (button.ButtonState == ChoiceButton.State.UNLOCKED)
			{
				_activeChoice = button.ChoiceDefinition;
				foreach (ChoiceButton choiceButton in buttons)
				{
					choiceButton.SetState(ChoiceButton.State.NORMAL);
				}
				button.SetState(ChoiceButton.State.SELECTED);
			}
		}
		CheckWarningNeed();
	}

	public override void StartEvent(int actionId)
	{
		// Skips the choice entirely when _localTime is not below duration.
		if (!(_localTime < duration))
		{
			return;
		}
		_fadingOut = false;
		List<ChoiceConfig.Definition> definitionsByGroup = PersistentManager<GameStateManager>.Instance.choiceConfiguration.GetDefinitionsByGroup(Actions[actionId]);
		_timeLeft = duration;
		_running = true;
		_activeChoice = null;
		// Fallback default when no definition in the group is marked isDefault.
		_defaultButton = buttons[0];
		for (int i = 0; i < buttons.Count; i++)
		{
			if (i < definitionsByGroup.Count)
			{
				buttons[i].FadeIn();
				buttons[i].ChoiceDefinition = definitionsByGroup[i];
				if (definitionsByGroup[i].isDefault)
				{
					_defaultButton = buttons[i];
				}
			}
			else
			{
				// Extra buttons get no definition and are not faded in, and CheckWarningNeed skips
				// them.
				buttons[i].ChoiceDefinition = null;
			}
		}
		slider.gameObject.SetActive(true);
		// Picks the first button already in SELECTED state, since StartEvent does not reset button
		// states.
		InitActiveChoice();
		CheckWarningNeed();
	}

	private void InitActiveChoice()
	{
		foreach (ChoiceButton button in buttons)
		{
			if (button.ButtonState == ChoiceButton.State.SELECTED)
			{
				_activeChoice = button.ChoiceDefinition;
				break;
			}
		}
	}

	public override void EditorStartEvent(int actionId)
	{
	}

	public override void UpdateTo(int actionId, float localTime)
	{
		// Seeks the countdown to the timeline position; for example duration 10 at localTime 3
		// leaves 7 seconds.
		_timeLeft = duration - localTime;
	}

	public override float GetDuration(int actionId)
	{
		return duration;
	}

	public override Dictionary<int, string> Actions
	{
		get
		{
			Dictionary<int, string> actions = new Dictionary<int, string>();
			List<string> groups = PersistentManager<GameStateManager>.Instance.choiceConfiguration.Groups;
			for (int i = 0; i < groups.Count; i++)
			{
				actions[i] = groups[i];
			}
			return actions;
		}
	}

	public override string GetName(int actionid)
	{
		return "Choice: " + Actions[actionid];
	}
}
