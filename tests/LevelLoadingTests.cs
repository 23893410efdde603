/*
 * Level loading tests. Scenes registers builders for LV1, LV2 and Menu that hold buttons of each
 * loading kind. Load presses a button and runs one frame, then returns the loaded level name,
 * because loads happen at the end of that frame. The main test walks from the boot scene through
 * LV1, LV2 and the menu, checking each button's target, the analytics log, and the fade and
 * confirmation steps. The other tests cover the paused loader label, credits returning to the
 * menu, and a menu toggle button.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelLoadingTests
{
	static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
	static LevelManager Levels => PersistentManager<LevelManager>.Instance;
	static List<string> Logged => PersistentManager<AnalyticsManager>.Instance.LoggedEvents;

	/// <summary>Presses the button (release unless down) and runs the frame at whose end a load happens.</summary>
	static string Load(Component button, bool down = false)
	{
		// With down true only the press is sent, otherwise the release is sent. The first Load of
		// the new-game button returns "" because most buttons act only on release.
		MenuScene.Press(button, down);
		Engine.Frame();
		return Application.loadedLevelName;
	}

	static void Scenes()
	{
		Engine.AddLevel("LV1", () => {
			MenuScene.Add<LoadNextLevelButton>("Next");
			MenuScene.Add<LoadLevelButton>("Retry");
			var fade = MenuScene.Add<UISprite>("Fade");
			fade.enabled = false;
			// The fade sprite starts disabled, and pressing Next in LV1 must enable it before the
			// load happens.
			fade.gameObject.AddComponent<LevelLoadingFadeOut>();
		});
		Engine.AddLevel("LV2", () => {
			MenuScene.Add<LoadNextLevelButton>("Next");
			MenuScene.Add<RestartLevelButton>("Restart");
			var toMenu = MenuScene.Add<LoadLevelButton>("ToMenu");
			toMenu.levelToLoad = "Menu";
			toMenu.confirmationBox = MenuScene.Go("Box", null, false).AddComponent<GenericConfirmationBox>();
			EventDelegate.Add(MenuScene.Add<UIButton>("Yes", toMenu.confirmationBox.transform).onClick, toMenu.confirmationBox.Confirm);
		});
		Engine.AddLevel("Menu", () => {
			var strip = MenuScene.Strip();
			MenuScene.Add<LoadNewestLevelButton>("Continue");
			MenuScene.Add<MenuLoadLevelButton>("Play").menuLevelList = strip.gameObject;
			var prev = MenuScene.Add<LevelSlideButton>("Prev");
			prev.menuLevelList = strip.gameObject;
			prev.slideDirection = LevelSlideButton.SlideDirection.PREV;
		});
	}

	[Fact]
	public void EachLoadButtonLoadsItsLevelThroughTheLevelManager()
	{
		Fresh.Start();
		StartFirstGameButton start = null;
		MenuScene.Boot(() => start = MenuScene.Add<StartFirstGameButton>("NewGame"));
		Scenes();
		// Pressing down loads nothing, while releasing the new-game button loads LV1 and marks the
		// game as continued.
		Assert.Equal("", Load(start, true));
		Assert.Equal("LV1", Load(start));
		Assert.True(MenuScene.State.GameIsContinued);
		var retry = Find<LoadLevelButton>();
		Assert.Equal("LV1", Load(retry));
		// Retry reloads LV1, so the button found afterwards is a new instance.
		Assert.NotSame(retry, Find<LoadLevelButton>());

		var fade = GameObject.Find("Fade").GetComponent<UISprite>();
		MenuScene.Press(Find<LoadNextLevelButton>());
		Assert.True(fade.enabled);
		// One frame after the fade is enabled, LV2 is the current level.
		Engine.Frame();
		Assert.Equal("LV2", Levels.CurrentLevel);

		Engine.Frame();
		Assert.Null(Find<LoadNextLevelButton>());
		// Restart acts on press down, unlike the other buttons, and it logs GAME_RESTART with the
		// level name.
		Assert.Equal("LV2", Load(Find<RestartLevelButton>(), true));
		Assert.Contains("GAME_RESTART LEVEL=LV2", Logged);

		var toMenu = Find<LoadLevelButton>();
		// Because ToMenu has a confirmation box, its release only opens the box and LV2 stays
		// loaded. The Yes click then loads Menu on the next frame.
		Assert.Equal("LV2", Load(toMenu));
		Assert.True(toMenu.confirmationBox.gameObject.activeSelf);
		GameObject.Find("Yes").SendMessage("OnClick");
		Engine.Frame();
		Assert.Equal("Menu", Application.loadedLevelName);

		// Continue loads whatever level the state names as newest unlocked.
		MenuScene.State.NewestUnlockedLevelName = "LV2";
		Assert.Equal("LV2", Load(Find<LoadNewestLevelButton>()));
		// The two frames after LoadMenu let the menu finish loading. Prev then slides the strip to
		// LV1, and Play loads the shown level on press down and logs START_LEVEL.
		Levels.LoadMenu();
		Engine.Frame();
		Engine.Frame();
		MenuScene.Press(Find<LevelSlideButton>());
		Assert.Equal("LV1", Load(Find<MenuLoadLevelButton>(), true));
		Assert.Contains("START_LEVEL LEVEL=LV1", Logged);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheLoaderLabelBlinksWhilePausedAndATapResumesAndFadesTheLoaderOut()
	{
		Fresh.Start();
		MenuScene.Boot(() => Object.FindObjectOfType<LocalizationManager>().entries = new List<LocalizationManager.Entry> {
			new LocalizationManager.Entry { code = "TAP", texts = new[] { "Tap to continue" } } });
		Engine.AddLevel("LV1", () => {
			var root = MenuScene.Go("LoaderRoot");
			MenuScene.Add<UILabel>("Label", root.transform).gameObject.AddComponent<LevelLoaderLabel>().loadedTextCode = "TAP";
			MenuScene.Add<UISprite>("Bg", root.transform);
			MenuScene.Add<TapToContinue>("Tap", root.transform).currentLevelRoot = root;
		});
		Levels.LoadLevel("LV1");
		Engine.Frame();
		Engine.Frame();
		var text = Find<UILabel>();
		Assert.Equal("Tap to continue", text.text);
		// The loader stops time with timeScale 0, yet the label's alpha is partway after 0.25 s,
		// so the blink still advances under Engine.Run.
		Assert.Equal(0f, Time.timeScale);
		Engine.Run(.25f);
		Assert.InRange(text.alpha, .1f, .9f);

		// Only the release of the tap resumes time. After that the Bg sprite fades out, and
		// LoaderRoot is gone within 1.1 s.
		MenuScene.Press(Find<TapToContinue>(), true);
		Assert.Equal(0f, Time.timeScale);
		MenuScene.Press(Find<TapToContinue>());
		Assert.Equal(1f, Time.timeScale);
		Engine.Run(.5f);
		Assert.InRange(Find<UISprite>().alpha, .01f, .99f);
		Engine.Run(.6f);
		Assert.Null(GameObject.Find("LoaderRoot"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CreditsReturnToTheMenuWhenTheirAnimationEnds()
	{
		Fresh.Start();
		MenuScene.Boot();
		Engine.AddLevel("Menu", () => { });
		Engine.AddLevel("Credits", () => {
			var credits = MenuScene.Go("Credits");
			credits.AddComponent<Animation>().AddClip("CreditsAnimation", 2f);
			credits.AddComponent<PlayEndGameCredits>();
		});
		Levels.LoadLevel("Credits");
		Engine.Frame();
		// The credits clip lasts 2 s, so Credits is still loaded at 1.9 s and Menu is current by
		// 2.1 s.
		Assert.True(Find<Animation>().isPlaying);
		Engine.Run(1.9f);
		Assert.Equal("Credits", Application.loadedLevelName);
		Engine.Run(.2f);
		Assert.Equal("Menu", Levels.CurrentLevel);
	}

	[Fact]
	public void MenuOpenButtonSwapsMenusOnReleaseOrItsKey()
	{
		Fresh.Start();
		MenuOpenButton open = null;
		MenuScene.Boot(() => {
			open = MenuScene.Add<MenuOpenButton>("Open");
			open.thisMenu = MenuScene.Go("Main");
			open.subMenu = MenuScene.Go("Options", null, false);
			open.triggerKey = KeyCode.Escape;
		});
		// A press without down is a release, which shows the sub menu and hides this menu.
		MenuScene.Press(open);
		Assert.True(open.subMenu.activeSelf && !open.thisMenu.activeSelf);
		open.subMenu.SetActive(false);
		// The sub menu is closed by hand, then Escape is held for two frames without reopening it.
		// Releasing the key opens it, so the key acts on release just like the button.
		Input.SetKey(KeyCode.Escape, true);
		Engine.Frame();
		Engine.Frame();
		Assert.False(open.subMenu.activeSelf);
		Input.SetKey(KeyCode.Escape, false);
		Engine.Frame();
		Assert.True(open.subMenu.activeSelf);
	}
}
