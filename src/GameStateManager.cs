using System;
using UnityEngine;

/// <summary>
/// Runtime face of the game state: choices and difficulty are kept by PersistentGameStateManager
/// (the difficulty cached here until InvalidateDifficultyCache), and it holds the config assets,
/// the pause and the controller state.
/// </summary>
public class GameStateManager : PersistentManager<GameStateManager> {

	public WeaponConfig weaponConfiguration;
	public ChoiceConfig choiceConfiguration;
	public DialogueConfig dialogueConfig;

	/// <summary>
	/// Raised when the joysticks change (one plugged in, swapped or pulled out), so the input maps
	/// are built again.
	/// </summary>
	public event Action NewControllerDetected;

	/// <summary>
	/// Raised with true when a controller becomes connected and false when none is left.
	/// </summary>
	public event Action<bool> ControllerStateChanged;

	private Difficulty? _difficulty;
	private string _joystickNames = string.Empty;

	/// <summary>
	/// Read from the time scale, which outlives level loads as a pause does.
	/// </summary>
	public bool IsPaused {
		get { return Time.timeScale == 0f; }
	}

	public bool IsJoysticConnected { get; private set; }

	/// <summary>
	/// The controls follow a controller while one is connected.
	/// </summary>
	public bool UseController {
		get { return IsJoysticConnected; }
	}

	public Difficulty DifficultyLevel {
		get {
			if (!_difficulty.HasValue) {
				_difficulty = PersistentManager<PersistentGameStateManager>.Instance.DifficultyLevel;
			}
			return _difficulty.Value;
		}
	}

	/// <summary>
	/// The language the player picked, or LocalizationManager's default while none is picked.
	/// </summary>
	public LocalizationManager.Language CurrentLanguage {
		get {
			int index = PersistentManager<PersistentGameStateManager>.Instance.ManualChosenLanguageIndex;
			return index < 0 ? PersistentManager<LocalizationManager>.Instance.defaultLanguage : (LocalizationManager.Language)index;
		}
	}

	/// <summary>
	/// Unity lists an unplugged joystick as an empty name, so only other names count as connected.
	/// The first frame reports the controllers already there.
	/// </summary>
	void Update() {
		string[] names = Input.GetJoystickNames();
		string joined = string.Join("|", names);
		if (joined == _joystickNames) {
			return;
		}
		_joystickNames = joined;
		if (NewControllerDetected != null) {
			NewControllerDetected();
		}
		bool connected = Array.Exists(names, name => name != string.Empty);
		if (connected != IsJoysticConnected) {
			IsJoysticConnected = connected;
			if (ControllerStateChanged != null) {
				ControllerStateChanged(connected);
			}
		}
	}

	public void Pause() {
		Time.timeScale = 0f;
	}

	public void Resume() {
		Time.timeScale = 1f;
		NotificationManager.Instance.SendNotification(NotificationType.OnGameResumed);
	}

	/// <summary>
	/// Marks the current level completed (and on the difficulty played), pays its first-completion
	/// bonus the first time only, unlocks the next level and saves.
	/// </summary>
	public void CompleteLevel() {
		PersistentGameStateManager state = PersistentManager<PersistentGameStateManager>.Instance;
		LevelManager.LevelConfig level = PersistentManager<LevelManager>.Instance.CurrentLevelConfig;
		if (!state.IsLevelCompleted(level.level)) {
			state.PlayerMoney += level.firstCompletitionBonus;
		}
		state.SetLevelCompleted(level.level);
		state.SetDifficultyForLevel(level.level, DifficultyLevel);
		if (!string.IsNullOrEmpty(level.nextLevel)) {
			state.NewestUnlockedLevelName = level.nextLevel;
		}
		state.Save();
		NotificationManager.Instance.SendNotification(NotificationType.OnLevelCompleted);
	}

	public void TakeChoice(string choiceId) {
		PersistentManager<PersistentGameStateManager>.Instance.AddChoice(choiceId);
	}

	public bool IsChoiceTaken(string choiceId) {
		return PersistentManager<PersistentGameStateManager>.Instance.IsChoiceTaken(choiceId);
	}

	public void InvalidateDifficultyCache() {
		_difficulty = null;
	}
}
