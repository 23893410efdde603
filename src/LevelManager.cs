using System;
using UnityEngine;

/// <summary>
/// The list of levels and their loading. It outlives level loads, so it sees each load end; a copy
/// that comes with a new scene destroys itself.
/// </summary>
public class LevelManager : PersistentManager<LevelManager> {

	[Serializable]
	public class LevelConfig {
		/// <summary>
		/// The scene name.
		/// </summary>
		public string level;
		/// <summary>
		/// Localization code of the level's title; empty for levels with no saved progress (menus).
		/// </summary>
		public string nameTag;
		/// <summary>
		/// Unlocked on completion; empty on the last level.
		/// </summary>
		public string nextLevel;
		public string menuIconName;
		/// <summary>
		/// Money paid the first time the level is completed.
		/// </summary>
		public int firstCompletitionBonus;
	}

	public LevelConfig[] levelConfig;
	public string firstLevelName;
	public string menuLevelName;

	/// <summary>
	/// Raised when a load starts, while the old scene is still up.
	/// </summary>
	public event Action LevelLoading;

	/// <summary>
	/// The level being played; it changes only once a new level has loaded.
	/// </summary>
	public string CurrentLevel { get; private set; }

	/// <summary>
	/// True from LoadLevel until the new level has loaded.
	/// </summary>
	public bool IsLevelLoading { get; private set; }

	public LevelConfig CurrentLevelConfig {
		get { return GetLevel(CurrentLevel); }
	}

	protected override void Initialize() {
		DontDestroyOnLoad(gameObject);
		CurrentLevel = Application.loadedLevelName;
	}

	public void LoadLevel(string levelName) {
		IsLevelLoading = true;
		if (LevelLoading != null) {
			LevelLoading();
		}
		Application.LoadLevel(levelName);
	}

	public void LoadCurrentLevel() {
		LoadLevel(CurrentLevel);
	}

	public void LoadMenu() {
		LoadLevel(menuLevelName);
	}

	/// <summary>
	/// Null for a name not in the list.
	/// </summary>
	public LevelConfig GetLevel(string levelName) {
		return Array.Find(levelConfig, config => config.level == levelName);
	}

	/// <summary>
	/// Null past the end of the list.
	/// </summary>
	public LevelConfig GetLevelByIndex(int index) {
		return index < levelConfig.Length ? levelConfig[index] : null;
	}

	/// <summary>
	/// Tells the new scene's listeners that the level has loaded and starts.
	/// </summary>
	private void OnLevelWasLoaded(int level) {
		if (Instance != this) {
			return;
		}
		CurrentLevel = Application.loadedLevelName;
		IsLevelLoading = false;
		NotificationManager.Instance.SendNotification(NotificationType.OnLevelLoad);
		NotificationManager.Instance.SendNotification(NotificationType.OnLevelStart);
	}
}
