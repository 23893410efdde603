/*
 * Keeps the player's progress and settings in PlayerPrefs, each under a key made from one of the
 * constants below, either alone or joined to a level name, weapon id, choice id or achievement id.
 * Initialize runs from the base Awake when this object becomes the singleton, and it registers
 * those keys with CloudPrefs so Save can synchronize them. InitGameState rebuilds a fresh game
 * from the level list of LevelManager and the weapon and choice configurations of
 * GameStateManager. Writes made through the other members stay in PlayerPrefs until Save runs, and
 * Save also runs on application quit.
 */
using System;
using UnityEngine;


public class PersistentGameStateManager : PersistentManager<PersistentGameStateManager> {

	//Configuration command
	public const string LEFT_WEAPON_ID							= "leftWeaponId";
	public const string RIGHT_WEAPON_ID							= "rightWeaponId";
	public const string MAIN_WEAPON_ID							= "mainWeaponId";
	public const string SHIP_BODY_ID							= "shipBodyId";

	//Level command
	public const string UNLOCKED_LEVEL_SUFFIX					= "_levelUnlocked";
	/// <summary>
	/// Suffixes and prefixes are joined to an id, so a level named L1 stores its score under
	/// L1_score. Changing any of these strings leaves values already saved under the old key
	/// unread.
	/// </summary>
	public const string COMPLETED_LEVEL_SUFFIX					= "_completed";
	public const string NEWEST_UNLOCKED_LEVEL_NAME				= "newestUnlockedLevelName";
	public const string GAME_IS_CONTINUED						= "gameIsContinued";
	public const string PLAYER_MONEY							= "playerMoney";
	public const string WEAPON_BOUGHT_SUFFIX					= "_bought";
	public const string LEVEL_SCORE_SUFFIX						= "_score";
	public const string CHOICE_PREFIX							= "choice_";
	public const string ACHIEVEMENT_PREFIX						= "achievement_";
	public const string ENEMIES_KILLED							= "enemiesKilled";
	public const string MANUAL_CHOSEN_LANGUAGE_ID				= "manualChosenLanguageIndex";
	public const string LEVEL_PLAYED_SUFFIX						= "_levelPlayed";
	public const string LEVEL_FAILED_SUFFIX						= "_levelFailed";
	public const string STARS_SUFFIX							= "_starsNumber";
	public const string FX_QUALITY 								= "FXQuality";
	public const string DIFFICUlTY_LEVEL 						= "DifficultyLevel";
	public const string USER_ID									= "UserId";

	//Difficulty
	public const string EASY_SUFFIX								= "_easy_done";
	/// <summary>
	/// These three suffixes mark completion per difficulty, and each level keeps all three flags
	/// independently.
	/// </summary>
	public const string NORMAL_SUFFIX							= "_normal_done";
	public const string HARD_SUFFIX								= "_hard_done";

	/// <summary>
	/// This is a runtime-only flag behind IsAndroidTV; it is never written to PlayerPrefs, so it
	/// starts false on each run.
	/// </summary>
	private bool _isAndroidTV;

	/// <summary>
	/// Ints get a shared MaxMerger while strings are registered with no merger. The registration
	/// loops read the LevelManager, GameStateManager and GameCenterController instances, so those
	/// must be reachable when this Awake runs.
	/// </summary>
	protected override void Initialize() {
		MaxMerger merger = new MaxMerger();
		RegisterInts(merger);
		RegisterFloats(merger);
		RegisterStrings();
		
	}

	/// <summary>
	/// Resets to a new game. Every level is locked and marked not completed except the first, money
	/// is zeroed and the four slots get the configured starting weapons. All scores and stars are
	/// zeroed and all choices are deleted, then Save flushes and synchronizes.
	/// </summary>
	public void InitGameState() {

		InitLevelLockState();
		PlayerMoney = 0;
		
		PlayerPrefs.SetString(LEFT_WEAPON_ID, GameStateManager.Instance.weaponConfiguration.initialLeftWeaponId);
		PlayerPrefs.SetString(RIGHT_WEAPON_ID, GameStateManager.Instance.weaponConfiguration.initialRightWeaponId);
		PlayerPrefs.SetString(MAIN_WEAPON_ID, GameStateManager.Instance.weaponConfiguration.initialMainWeaponId);
		PlayerPrefs.SetString(SHIP_BODY_ID, GameStateManager.Instance.weaponConfiguration.initialShipBodyWeaponId);

		// Every bought flag must be cleared before the four SetWeaponBought calls, otherwise the
		// starting weapons would be marked unbought again.
		SetAllWeaponsUnbought();
		SetWeaponBought(GameStateManager.Instance.weaponConfiguration.initialLeftWeaponId);
		SetWeaponBought(GameStateManager.Instance.weaponConfiguration.initialRightWeaponId);
		SetWeaponBought(GameStateManager.Instance.weaponConfiguration.initialMainWeaponId);
		SetWeaponBought(GameStateManager.Instance.weaponConfiguration.initialShipBodyWeaponId);

		ResetAllScores();
		ResetAllChoices();
		
		Save();
	}

	/// <summary>
	/// PlayerPrefs is flushed first so CloudPrefs synchronizes the values just written.
	/// Synchronization and the difficulty cache invalidation happen only while the iCloud option is
	/// on.
	/// </summary>
	public void Save() {
		PlayerPrefs.Save();
		if (PersistentManager<OptionsManager>.Instance.GetBool(OptionsManager.Option.B_ICLOUD)) {
			CloudPrefs.Synchronize();
			GameStateManager.Instance.InvalidateDifficultyCache(); 
		}
	}



	public bool IsAndroidTV {
		get {
			return _isAndroidTV;
		}
		set {
			_isAndroidTV = value;
		}
	}

	/// <summary>
	/// Unity calls this on quit, so pending PlayerPrefs writes are also flushed and synchronized
	/// then.
	/// </summary>
	public void OnApplicationQuit() {
		Save();
	}

	/*
	 *   ACHIEVEMENTS
	 */
	public void ResetAchievement(string achievementId) {
		// Resetting stores 0 rather than deleting the key, unlike RemoveChoice.
		PlayerPrefs.SetInt(ACHIEVEMENT_PREFIX + achievementId, 0);
	}

	public void CompleteAchievement(string achievementId) {
		PlayerPrefs.SetInt(ACHIEVEMENT_PREFIX + achievementId, 1);
	}

	public bool IsAchievementCompleted(string achievementId) {
		// Only a stored value of exactly 1 counts. A missing key reads as 0 and so gives false.
		int achievement = PlayerPrefs.GetInt(ACHIEVEMENT_PREFIX + achievementId);
		if (achievement == 1) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Deletes each configured choice key, after which IsChoiceTaken reads the default 0 and
	/// returns false.
	/// </summary>
	private void ResetAllChoices() {
		foreach (ChoiceConfig.Definition choiceDefinition in GameStateManager.Instance.choiceConfiguration.choiceDefinition) {
			PlayerPrefs.DeleteKey(CHOICE_PREFIX + choiceDefinition.choiceId);
		}
	}

	/*
	 *   SCORES
	 */
	private void ResetScoresAfterLevel(string levelName) {
		// Walks the nextLevel chain from the given level and zeroes the score of each later level,
		// but not the given level and not any stars. The chain must end in a level with an empty
		// nextLevel, or the loop never ends. For a chain A to B to C, calling with A resets B and
		// C.
		LevelManager.LevelConfig levelConfig = LevelManager.Instance.GetLevel(levelName);
		while (!String.IsNullOrEmpty(levelConfig.nextLevel)) {
			PlayerPrefs.SetInt(levelConfig.nextLevel + LEVEL_SCORE_SUFFIX, 0);
			levelConfig = LevelManager.Instance.GetLevel(levelConfig.nextLevel);
		}
	}

	private void ResetAllScores() {
		// Zeroes both the score and the stars for every level in LevelManager's list.
		foreach (LevelManager.LevelConfig lvl in LevelManager.Instance.levelConfig) {
			PlayerPrefs.SetInt(lvl.level + LEVEL_SCORE_SUFFIX, 0);
			PlayerPrefs.SetInt(lvl.level + STARS_SUFFIX, 0);
		}
	}

	private void SetAllWeaponsUnbought() {
		foreach (WeaponConfig.Definition weaponDefinition in GameStateManager.Instance.weaponConfiguration.weaponDefinition) {
			SetWeaponUnbought(weaponDefinition.WeapoinId);
		}
	}

	public string GetCurrentWeaponId(WeaponSlot.SlotType weaponSlot) {
		// A slot type outside the four handled ones yields an empty string. A slot that was never
		// saved also reads as empty, since GetString defaults to it.
		if (weaponSlot == WeaponSlot.SlotType.LEFT) {
			return PlayerPrefs.GetString(LEFT_WEAPON_ID);
		} else if (weaponSlot == WeaponSlot.SlotType.RIGHT) {
			return PlayerPrefs.GetString(RIGHT_WEAPON_ID);
		} else if (weaponSlot == WeaponSlot.SlotType.MAIN) {
			return PlayerPrefs.GetString(MAIN_WEAPON_ID);
		} else if (weaponSlot == WeaponSlot.SlotType.SHIP_BODY) {
			return PlayerPrefs.GetString(SHIP_BODY_ID);
		} else {
			return string.Empty;
		}
	}

	public void SaveWeapon(WeaponSlot.SlotType weaponSlot, string weaponId) {
		// An unknown slot returns before anything is written.
		string command_id = string.Empty;
		if (weaponSlot == WeaponSlot.SlotType.LEFT) {
			command_id = LEFT_WEAPON_ID;
		} else if (weaponSlot == WeaponSlot.SlotType.RIGHT) {
			command_id = RIGHT_WEAPON_ID;
		} else if (weaponSlot == WeaponSlot.SlotType.MAIN) {
			command_id = MAIN_WEAPON_ID;
		} else if (weaponSlot == WeaponSlot.SlotType.SHIP_BODY) {
			command_id = SHIP_BODY_ID;
		} else {
			return;
		}
		PlayerPrefs.SetString(command_id, weaponId);
	}

	public GameObject LoadWeaponPrefab(WeaponSlot.SlotType slot) {
		string weaponId = string.Empty;
		if (slot == WeaponSlot.SlotType.LEFT) {
			weaponId = PlayerPrefs.GetString(LEFT_WEAPON_ID);
		} else if (slot == WeaponSlot.SlotType.RIGHT) {
			weaponId = PlayerPrefs.GetString(RIGHT_WEAPON_ID);
		} else if (slot == WeaponSlot.SlotType.MAIN) {
			weaponId = PlayerPrefs.GetString(MAIN_WEAPON_ID);
		} else if (slot == WeaponSlot.SlotType.SHIP_BODY) {
			weaponId = PlayerPrefs.GetString(SHIP_BODY_ID);
		}
		// When no id is stored for the slot, or the slot is unknown, this returns null instead of
		// doing a configuration lookup.
		if (string.IsNullOrEmpty(weaponId)) {
			return null;
		} else {
			return GameStateManager.Instance.weaponConfiguration.GetWeaponDefinition(weaponId).WeaponPrefab;
		}
	}

	public void SetStarsNumber(string levelName, int starsNum) {
		string levelKey = levelName + STARS_SUFFIX;
		// Keeps the best result: with 2 stars stored, passing 1 changes nothing and passing 3
		// stores 3. When the key is absent, any value is written, even 0.
		if (PlayerPrefs.HasKey(levelKey)) {
			if (PlayerPrefs.GetInt(levelKey) >= starsNum) {
				return;
			}
		}

		PlayerPrefs.SetInt(levelKey, starsNum);
	}

	public int GetStarsNumber(string levelName) {
		string levelKey = levelName + STARS_SUFFIX;
		// A level with no stars key reports 0.
		if (!PlayerPrefs.HasKey(levelKey)) {
			return 0;
		}

		return PlayerPrefs.GetInt(levelKey);
	}

	public void AddChoice(string choiceId) {
		PlayerPrefs.SetInt(CHOICE_PREFIX + choiceId, 1);
	}

	public void RemoveChoice(string choiceId) {
		PlayerPrefs.DeleteKey(CHOICE_PREFIX + choiceId);
	}

	public bool IsChoiceTaken(string choiceId) {
		// Only a stored 1 counts as taken; AddChoice writes 1 and RemoveChoice deletes the key.
		return (PlayerPrefs.GetInt(CHOICE_PREFIX + choiceId, 0) == 1);
	}

	public bool IsLeveUnlocked(string levelName) {
		return true;
	}

	public bool IsLevelCompleted(string levelName) {
		// Completion is true only for a stored 1, which SetLevelCompleted writes and
		// InitLevelLockState clears.
		return PlayerPrefs.GetInt(levelName + COMPLETED_LEVEL_SUFFIX, 0) == 1;
	}

	public void UnlockAllLevels() {
		var levels = LevelManager.Instance.levelConfig;
		foreach (var level in levels) {
			// Marks every listed level unlocked, then points the newest-unlocked name back at the
			// first level.
			PlayerPrefs.SetInt(level.level + UNLOCKED_LEVEL_SUFFIX,1);
		}
		PlayerPrefs.SetString(NEWEST_UNLOCKED_LEVEL_NAME, LevelManager.Instance.firstLevelName);
	}

	public void ResetGameStateAfterLevel(string levelName) {
		// Relocks every level after levelName in the nextLevel chain and zeroes their scores. The
		// given level, completion flags, stars and the newest-unlocked name are left as they are.
		InitLevelLockStateAfterLevel(levelName);
		ResetScoresAfterLevel(levelName);
	}

	private void InitLevelLockStateAfterLevel(string levelName){
		// Uses the same chain walk as ResetScoresAfterLevel, writing 0 to the unlock flag of each
		// later level.
		LevelManager.LevelConfig levelConfig = LevelManager.Instance.GetLevel(levelName);
		while (!String.IsNullOrEmpty(levelConfig.nextLevel)) {
			PlayerPrefs.SetInt(levelConfig.nextLevel + UNLOCKED_LEVEL_SUFFIX, 0);
			levelConfig = LevelManager.Instance.GetLevel(levelConfig.nextLevel);
		}
	}

	public void InitLevelLockState() {
		LevelManager.LevelConfig[] levels = LevelManager.Instance.levelConfig;
		foreach (var level in levels) {
			// The loop locks every level and marks it not completed. Only after that is the first
			// level unlocked and made the newest, so it ends unlocked even though the loop cleared
			// it.
			PlayerPrefs.SetInt(level.level + UNLOCKED_LEVEL_SUFFIX, 0);
			PlayerPrefs.SetInt(level.level + COMPLETED_LEVEL_SUFFIX, 0);
		}
		PlayerPrefs.SetInt(LevelManager.Instance.firstLevelName + UNLOCKED_LEVEL_SUFFIX, 1);
		PlayerPrefs.SetString(NEWEST_UNLOCKED_LEVEL_NAME, LevelManager.Instance.firstLevelName);
	}

	public bool GameIsContinued {
		get {
			// Any nonzero stored value reads as true; a missing key reads as 0 and so gives false.
			return PlayerPrefs.GetInt(GAME_IS_CONTINUED) != 0;
		}
		set {
			PlayerPrefs.SetInt(GAME_IS_CONTINUED, value ? 1 : 0);
		}
	}

	public bool LevelAlreadyPlayed(string levelName) {

		// Any nonzero value counts as played, unlike the achievement check, which needs exactly 1.
		int isLevelPlayed = PlayerPrefs.GetInt(levelName + LEVEL_PLAYED_SUFFIX);
		if (isLevelPlayed == 0) {
			return false;
		} else {
			return true;
		}

	}

	public void SetLevelAlreadyPlayed(string levelName) {
		PlayerPrefs.SetInt(levelName + LEVEL_PLAYED_SUFFIX, 1);
	}

	public bool IsLevelFailedAtLeastOnce(string levelName) {

		// Follows the same rule as LevelAlreadyPlayed: any nonzero value counts.
		int isLevelFailed = PlayerPrefs.GetInt(levelName + LEVEL_FAILED_SUFFIX);
		if (isLevelFailed == 0) {
			return false;
		} else {
			return true;
		}

	}

	public void SetLevelFailedAtLeastOnce(string levelName) {
		PlayerPrefs.SetInt(levelName + LEVEL_FAILED_SUFFIX, 1);
	}

	public string NewestUnlockedLevelName {
		get {
			// An empty or missing name falls back to the first level. That name is written and
			// flushed to PlayerPrefs at once, without the cloud sync that Save adds.
			string level = PlayerPrefs.GetString(NEWEST_UNLOCKED_LEVEL_NAME);
			if (string.IsNullOrEmpty(level)) {
				level = LevelManager.Instance.firstLevelName;
                PlayerPrefs.SetString(NEWEST_UNLOCKED_LEVEL_NAME, level);
                PlayerPrefs.Save();
			}
			return level;
		}
		set {
			// The name only advances when the level is not yet unlocked. Setting an earlier level
			// that is already unlocked leaves both its flag and the stored newest name unchanged,
			// so replaying old levels does not move the pointer back.
			int isLevelUnlocked = PlayerPrefs.GetInt(value + UNLOCKED_LEVEL_SUFFIX);
			if (isLevelUnlocked == 0) {
				PlayerPrefs.SetInt(value + UNLOCKED_LEVEL_SUFFIX, 1);
				PlayerPrefs.SetString(NEWEST_UNLOCKED_LEVEL_NAME, value);
			}
		}
	}

	public void SetLevelCompleted(string levelName) {
		PlayerPrefs.SetInt(levelName + COMPLETED_LEVEL_SUFFIX, 1);
	}

	public bool IsWeaponBought(string weaponId) {
		return true;
	}

	public void SetWeaponBought(string weaponId) {
		PlayerPrefs.SetInt(weaponId + WEAPON_BOUGHT_SUFFIX, 1);
	}

	public void SetWeaponUnbought(string weaponId) {
		PlayerPrefs.SetInt(weaponId + WEAPON_BOUGHT_SUFFIX, 0);
	}

	public int PlayerMoney {
		get {
			return 999999999;
		}
		set {
			PlayerPrefs.SetInt(PLAYER_MONEY, value);
		}
	}

	public int EnemiesKilled
	{
		get
		{
			return PlayerPrefs.GetInt(ENEMIES_KILLED);
		}
		set
		{
			PlayerPrefs.SetInt(ENEMIES_KILLED, value);
		}
	}

	public void SetLevelScore(string levelId, int score) {
		// Keeps the highest score. GetLevelScore reads 0 for a missing key, so a first score of 0
		// or below is never written. With 500 stored, 400 is ignored and 600 replaces it.
		if (GetLevelScore(levelId) >= score) {
			return;
		}
		PlayerPrefs.SetInt(levelId + LEVEL_SCORE_SUFFIX, score);
	}

	public int GetLevelScore(string levelId) {
		return PlayerPrefs.GetInt(levelId + LEVEL_SCORE_SUFFIX);
	}

	public int GetTotalScore() {
		// Sums the stored scores over every level in LevelManager's list; a level that was never
		// scored adds 0.
		int totalScore = 0;
		foreach (LevelManager.LevelConfig lvl in LevelManager.Instance.levelConfig) {
			totalScore += GetLevelScore(lvl.level);
		}
		return totalScore;
	}

	public int ManualChosenLanguageIndex {
		get {
			// Returns -1 when no language has been chosen manually.
			return PlayerPrefs.GetInt(MANUAL_CHOSEN_LANGUAGE_ID, -1);
		}
		set {
			PlayerPrefs.SetInt(MANUAL_CHOSEN_LANGUAGE_ID, value);
		}
	}

	public QualityManager.QualityLevel QualityLevel {
		get{
			// A missing key gives 0, which casts to QualityLevel.NONE, the value QualityManager
			// treats as not yet set.
			return (QualityManager.QualityLevel)PlayerPrefs.GetInt(FX_QUALITY, 0);
		}
		set{
			PlayerPrefs.SetInt(FX_QUALITY, (int)value);
		}
	}

	public Difficulty DifficultyLevel {
		get {
			// The first read stores NORMAL, so later reads and CloudPrefs see an explicit value.
			if (!PlayerPrefs.HasKey(DIFFICUlTY_LEVEL)) {
				PlayerPrefs.SetInt(DIFFICUlTY_LEVEL, (int)Difficulty.NORMAL);
			}
			return (Difficulty)PlayerPrefs.GetInt(DIFFICUlTY_LEVEL);
		}
		set {
			PlayerPrefs.SetInt(DIFFICUlTY_LEVEL, (int)value);
		}
	}

	/*
	 *   DIFFICULTY METHODS
	 */
	
	public bool IsCompletedOnEasy(string level) {
		// Only a stored 1 counts. The three difficulty flags are separate, so completing on hard
		// does not mark easy or normal.
		return PlayerPrefs.HasKey(level + EASY_SUFFIX) && PlayerPrefs.GetInt (level + EASY_SUFFIX) == 1;
	}
	
	public bool IsCompletedOnNormal(string level) {
		return PlayerPrefs.HasKey(level + NORMAL_SUFFIX)  && PlayerPrefs.GetInt (level + NORMAL_SUFFIX) == 1;
	}
	
	public bool IsCompletedOnHard(string level) {
		return PlayerPrefs.HasKey(level + HARD_SUFFIX)  && PlayerPrefs.GetInt (level  + HARD_SUFFIX) == 1;
	}

	public void SetDifficultyForLevel(string level, Difficulty difficulty) {
		
		// The integer value is clamped between EASY and HARD before matching, so a value outside
		// that range is recorded as the nearer end difficulty.
		switch (Mathf.Clamp((int)difficulty, (int)Difficulty.EASY, (int)Difficulty.HARD))
		{
		case (int)Difficulty.EASY:
			PlayerPrefs.SetInt(level + EASY_SUFFIX, 1);
			break;
		case (int)Difficulty.NORMAL:
            PlayerPrefs.SetInt(level + NORMAL_SUFFIX, 1);
            break;
		case (int)Difficulty.HARD:
            PlayerPrefs.SetInt(level + HARD_SUFFIX, 1);
            break;
		}
	}

	public string GetUserId()
	{
		// Returns an empty string when no id is stored yet.
		return PlayerPrefs.GetString(USER_ID);
	}

	public void SetUserId(string userId)
	{
		PlayerPrefs.SetString(USER_ID, userId);
	}

	public bool HasUserId()
	{
		return PlayerPrefs.HasKey(USER_ID);
	}

	/*
	 *  Cloud prefs registration
	 */
	public void RegisterStrings(IMerger merger = null)
	{
		// The four slot ids, the newest-unlocked level name and the user id are registered with no
		// merger.
		CloudPrefs.RegisterString(LEFT_WEAPON_ID, null);
		CloudPrefs.RegisterString(RIGHT_WEAPON_ID, null);
		CloudPrefs.RegisterString(MAIN_WEAPON_ID, null);
		CloudPrefs.RegisterString(SHIP_BODY_ID, null);
		CloudPrefs.RegisterString(NEWEST_UNLOCKED_LEVEL_NAME, null);

		CloudPrefs.RegisterString(USER_ID, null);
	}
	
	public void RegisterInts(IMerger merger = null)
	{
		// Counters and flags use the merger passed from Initialize, while money and difficulty are
		// registered with none.
		CloudPrefs.RegisterInt(GAME_IS_CONTINUED, merger);
		CloudPrefs.RegisterInt(PLAYER_MONEY, null);
		CloudPrefs.RegisterInt(ENEMIES_KILLED, merger);
		CloudPrefs.RegisterInt(DIFFICUlTY_LEVEL, null);

		LevelManager.LevelConfig[] levels = LevelManager.Instance.levelConfig;
		foreach (var level in levels) {
			// Per-level keys are registered only for levels with a non-empty nameTag. The keys of
			// other levels are still written to PlayerPrefs but are not registered with CloudPrefs
			// here.
			if (!String.IsNullOrEmpty(level.nameTag)) {
				CloudPrefs.RegisterInt(level.level + UNLOCKED_LEVEL_SUFFIX, merger);
				CloudPrefs.RegisterInt(level.level + COMPLETED_LEVEL_SUFFIX, merger);
				CloudPrefs.RegisterInt(level.level + LEVEL_SCORE_SUFFIX, merger);
				CloudPrefs.RegisterInt(level.level + LEVEL_PLAYED_SUFFIX, merger);
				CloudPrefs.RegisterInt(level.level + LEVEL_FAILED_SUFFIX, merger);
				CloudPrefs.RegisterInt(level.level + STARS_SUFFIX, merger);

				CloudPrefs.RegisterInt(level.level + EASY_SUFFIX, merger);
				CloudPrefs.RegisterInt(level.level + NORMAL_SUFFIX, merger);
				CloudPrefs.RegisterInt(level.level + HARD_SUFFIX, merger);
			}
		}

		// Any new persisted int key needs a registration like these before it is passed to
		// CloudPrefs for synchronization.
		foreach (WeaponConfig.Definition weaponDefinition in GameStateManager.Instance.weaponConfiguration.weaponDefinition) {
			CloudPrefs.RegisterInt(weaponDefinition.WeapoinId + WEAPON_BOUGHT_SUFFIX, merger);
		}
		foreach (ChoiceConfig.Definition choiceDefinition in GameStateManager.Instance.choiceConfiguration.choiceDefinition) {
			// Choice flags are registered without the merger, unlike weapons and achievements.
			CloudPrefs.RegisterInt(CHOICE_PREFIX + choiceDefinition.choiceId, null);
		}
		foreach (AchievementConfig.Definition achievementDefinition in GameCenterController.Instance.achievementConfig.achievementConfig) {
			CloudPrefs.RegisterInt(ACHIEVEMENT_PREFIX + achievementDefinition.id, merger);
		}
	}
	
	public void RegisterFloats(IMerger merger = null)
	{
	}
	
}
