/*
 * MenuScene holds shared scene builders and shortcuts: the persistent state and options managers,
 * object creation, single OnPress events, weapon registration and a three-entry level strip.
 * SavedProgressTests checks that a new game and the progress recorded after it are read back after
 * a restart and, with B_ICLOUD on, written to CloudPrefs.Cloud on quit. It also checks that a
 * reset turns sync off so cloud values stay out, that Save merges cloud and local values, and that
 * the unlock-all and lock-all buttons act on press-down and redraw the level list.
 */
using Action = System.Action;
using Slot = WeaponSlot.SlotType;
using UnityEngine;
using Xunit;

/// <summary>Scene parts of the menu, save and settings tests.</summary>
static class MenuScene
{
	/// <summary>
	/// These properties reach the persistent singletons on each call, so after Engine.Reset and
	/// Boot they return the new instances.
	/// </summary>
	public static PersistentGameStateManager State => PersistentManager<PersistentGameStateManager>.Instance;
	public static OptionsManager Options => PersistentManager<OptionsManager>.Instance;

	/// <summary>FirstScene plus what more adds, woken together as one scene.</summary>
	public static void Boot(Action more = null) => Engine.BuildScene(() => { FirstScene.Build(); GameObject.Find("Boot").SetActive(false); more?.Invoke(); });

	public static GameObject Go(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		// worldPositionStays is false, so the child keeps its local transform under the parent.
		// The active flag is applied after parenting.
		if (parent) go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component => Go(name, parent).AddComponent<T>();
	/// <summary>
	/// Sends a single OnPress event; the default false is a release. The tests pass true to act on
	/// press-down.
	/// </summary>
	public static void Press(Component c, bool down = false) => c.gameObject.SendMessage("OnPress", down);

	/// <summary>A weapon whose inspector name is not its id.</summary>
	public static void Weapon(string name, string id, params Slot[] slots)
	{
		// Weapon adds to GameStateManager's weapon definitions, so it must run inside Boot's
		// callback, after FirstScene has created that manager. The name differs from the id, so
		// lookups have to go through prefabName or the id, not the name.
		var prefab = Engine.Prefab(id);
		prefab.AddComponent<BasicGun>().weaponId = id;
		Resources.Register("Prefabs/" + id, prefab);
		Object.FindObjectOfType<GameStateManager>().weaponConfiguration.weaponDefinition.Add(new WeaponConfig.Definition {
			name = name, prefabName = id, localizationCode = id + "_NAME", shopSprite = id + "_shop",
			suitableSlots = new System.Collections.Generic.List<Slot>(slots) });
	}

	/// <summary>The level strip: a MenuLevel a level.</summary>
	public static LevelListController Strip()
	{
		var list = Add<LevelListController>("LevelList");
		list.config = new LevelListControllerPC.Config { levelOffset = new Vector3(100, 0, 0), bonusOffset = new Vector3(20, 0, 0),
			alphaOffset = 100, scaleOffset = 100, alphaLevels = new[] { 1f, .5f, .25f, 0f }, tweenersTime = .2f,
			scaleLevels = new[] { Vector3.one, Vector3.one * .8f, Vector3.one * .6f, Vector3.one * .4f } };
		// Each of the three MenuLevel entries gets Hover, SpriteLocked and Sprite child sprites.
		for (int i = 0; i < 3; i++) {
			var entry = Go("Entry", list.transform).AddComponent<MenuLevel>();
			foreach (string part in new[] { "Hover", "SpriteLocked", "Sprite" }) Add<UISprite>(part, entry.transform);
		}
		return list;
	}

	/// <summary>
	/// Uses GameObject.Find, which returns null when no active object has that name, so a missing
	/// level makes this throw.
	/// </summary>
	public static float X(string level) => GameObject.Find(level).transform.localPosition.x;
}

public class SavedProgressTests
{
	static PersistentGameStateManager State => MenuScene.State;

	static ResetGameButton ResetButton()
	{
		var reset = MenuScene.Add<ResetGameButton>("Reset");
		reset.thisMenu = MenuScene.Go("Options");
		reset.subMenu = MenuScene.Go("Main", null, false);
		return reset;
	}

	[Fact]
	public void NewGameAndItsProgressAreReadBackAfterARestartAndSyncedOnQuit()
	{
		Fresh.Start();
		ResetGameButton reset = null;
		MenuScene.Boot(() => { reset = ResetButton(); MenuScene.Weapon("Plasma Cannon", "plasma", Slot.MAIN); });
		Engine.Frame();
		MenuScene.Press(reset);
		// A release on the reset button shows the sub menu, hides this menu and restores the
		// defaults: the laser in the main slot and plasma_bought written as 0 rather than left at
		// the -1 default.
		Assert.True(reset.subMenu.activeSelf && !reset.thisMenu.activeSelf);
		Assert.Equal("laser", State.GetCurrentWeaponId(Slot.MAIN));
		Assert.Equal(0, PlayerPrefs.GetInt("plasma_bought", -1));
		// The cloud stays empty while B_ICLOUD is off.
		Assert.Empty(CloudPrefs.Cloud);

		// Sync is enabled before any progress is recorded, so every key below should reach the
		// cloud when the game quits.
		MenuScene.Options.SetBool(OptionsManager.Option.B_ICLOUD, true);
		State.NewestUnlockedLevelName = "LV2";
		State.SetLevelCompleted("LV1");
		State.SetLevelScore("LV1", 500);
		State.SetStarsNumber("LV1", 3);
		State.SetWeaponBought("plasma");
		State.SaveWeapon(Slot.MAIN, "plasma");
		PersistentManager<GameStateManager>.Instance.TakeChoice("execute");
		State.DifficultyLevel = Difficulty.HARD;
		State.SetDifficultyForLevel("LV1", Difficulty.HARD);
		PersistentManager<GameCenterController>.Instance.CompleteAchievement("FIRST_MISSION");
		State.GameIsContinued = false;
		Engine.Quit();

		Engine.Reset();
		// The weapon must be registered again after the reset so that "plasma" can be resolved
		// when the saved weapon is loaded.
		MenuScene.Boot(() => MenuScene.Weapon("Plasma Cannon", "plasma", Slot.MAIN));
		Assert.Equal("LV2", State.NewestUnlockedLevelName);
		Assert.True(State.IsLevelCompleted("LV1") && !State.IsLevelCompleted("LV2"));
		Assert.Equal(500, State.GetTotalScore());
		Assert.Equal(3, State.GetStarsNumber("LV1"));
		Assert.Equal("plasma", State.GetCurrentWeaponId(Slot.MAIN));
		Assert.Equal(Difficulty.HARD, PersistentManager<GameStateManager>.Instance.DifficultyLevel);
		Assert.True(State.IsChoiceTaken("execute") && State.IsAchievementCompleted("FIRST_MISSION") && PlayerPrefs.GetInt("plasma_bought") == 1);
		Assert.True(State.IsCompletedOnHard("LV1") && !State.IsCompletedOnNormal("LV1") && !State.GameIsContinued);
		// Bool progress is stored in the cloud as "1", and the score as its number in text form.
		foreach (string key in new[] { "LV2_levelUnlocked", "LV1_completed", "plasma_bought", "choice_execute", "achievement_FIRST_MISSION", "LV1_hard_done" })
			Assert.Equal("1", CloudPrefs.Cloud[key]);
		Assert.Equal("500", CloudPrefs.Cloud["LV1_score"]);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ResetTurnsSyncOffSoTheCloudDoesNotBringTheOldProgressBack()
	{
		Fresh.Start();
		CloudPrefs.Cloud["LV1_completed"] = CloudPrefs.Cloud["LV2_levelUnlocked"] = "1";
		ResetGameButton reset = null;
		MenuScene.Boot(() => reset = ResetButton());
		// A press-down leaves the options menu open; the reset happens on the release that
		// follows.
		MenuScene.Press(reset, true);
		Assert.True(reset.thisMenu.activeSelf);
		MenuScene.Press(reset);

		Assert.False(State.IsLevelCompleted("LV1"));
		Assert.Equal(0, PlayerPrefs.GetInt("LV2_levelUnlocked"));
		// Local progress is cleared but the cloud keeps its old value, and after reboot B_ICLOUD
		// is off, so nothing is pulled back.
		Assert.Equal("1", CloudPrefs.Cloud["LV1_completed"]);
		Assert.Contains("GAME_STATE_RESET", PersistentManager<AnalyticsManager>.Instance.LoggedEvents);
		Engine.Reset();
		MenuScene.Boot();
		Assert.False(MenuScene.Options.GetBool(OptionsManager.Option.B_ICLOUD));
	}

	[Fact]
	public void SaveMergesTheRegisteredKeysWithTheCloud()
	{
		Fresh.Start();
		CloudPrefs.Cloud["achievement_FIRST_MISSION"] = CloudPrefs.Cloud["choice_spare"] = "1";
		CloudPrefs.Cloud["LV1_score"] = "200";
		CloudPrefs.Cloud["LV2_score"] = "900";
		// On Android the achievement is matched through its googlePlayId, which is set during
		// boot.
		Application.platform = RuntimePlatform.Android;
		MenuScene.Boot(() => {
			MenuScene.Weapon("Plasma Cannon", "plasma", Slot.MAIN);
			Object.FindObjectOfType<GameCenterController>().achievementConfig.achievementConfig[0].googlePlayId = "CgkI_first";
		});
		State.SetLevelScore("LV1", 300);
		State.SetWeaponBought("plasma");
		State.QualityLevel = QualityManager.QualityLevel.LOW;
		State.Save();

		Assert.True(State.IsAchievementCompleted("FIRST_MISSION") && State.IsChoiceTaken("spare"));
		// 1200 is LV1's local 300 in place of the cloud's 200, plus LV2's 900 taken from the
		// cloud.
		Assert.Equal(1200, State.GetTotalScore());
		Assert.Equal(new[] { "300", "1" }, new[] { CloudPrefs.Cloud["LV1_score"], CloudPrefs.Cloud["plasma_bought"] });
		// The quality setting is saved locally but never pushed to the cloud.
		Assert.False(CloudPrefs.Cloud.ContainsKey(PersistentGameStateManager.FX_QUALITY));
	}

	[Fact]
	public void UnlockAndLockAllLevelsActOnPressDownAndRedrawTheLevelList()
	{
		Fresh.Start();
		LockAllLevelsButton lockAll = null;
		UnlockAllLevelsButton unlockAll = null;
		MenuScene.Boot(() => {
			var list = MenuScene.Strip();
			lockAll = MenuScene.Add<LockAllLevelsButton>("Lock");
			unlockAll = MenuScene.Add<UnlockAllLevelsButton>("Unlock");
			lockAll.menuLevelList = unlockAll.menuLevelList = list.gameObject;
		});
		State.InitLevelLockState();
		State.NewestUnlockedLevelName = "LV2";
		State.SetLevelCompleted("LV1");
		Engine.Frame();
		Assert.Equal(0f, MenuScene.X("LV2"));

		MenuScene.Press(unlockAll);
		// A release leaves the Menu unlock key at 0; only the press-down below unlocks.
		Assert.Equal(0, PlayerPrefs.GetInt("Menu_levelUnlocked"));
		MenuScene.Press(unlockAll, true);
		Assert.Equal(1, PlayerPrefs.GetInt("Menu_levelUnlocked"));
		// Unlock all sets the newest unlocked level to LV1, and setting LV2 afterward reads back
		// as LV1. The list is redrawn so that LV1 sits at x 0.
		Assert.Equal("LV1", State.NewestUnlockedLevelName);
		Assert.Equal(0f, MenuScene.X("LV1"));
		State.NewestUnlockedLevelName = "LV2";
		Assert.Equal("LV1", State.NewestUnlockedLevelName);

		MenuScene.Press(lockAll, true);
		// Lock all leaves only LV1 unlocked and clears its completion.
		Assert.Equal(new[] { 1, 0 }, new[] { PlayerPrefs.GetInt("LV1_levelUnlocked"), PlayerPrefs.GetInt("LV2_levelUnlocked") });
		Assert.False(State.IsLevelCompleted("LV1"));
		Assert.Empty(Engine.Errors);
	}
}
