/*
 * Level-select tests. Menu builds the level strip and a hangar button, gives both a
 * LevelListSelection that switches focus between them, and sets an icon name for each level. Slide
 * adds previous and next buttons bound to the strip. The tests read each entry's x and scale and
 * its Sprite and Hover alphas through Part and Alpha.
 */
using UnityEngine;
using Xunit;

public class LevelSelectTests
{
	/// <summary>
	/// These statics are set again by Menu inside each test's Boot.
	/// </summary>
	static LevelListController strip;
	static GameObject hangar;

	static LevelSlideButton Slide(string name, LevelSlideButton.SlideDirection direction)
	{
		var button = MenuScene.Add<LevelSlideButton>(name);
		button.slideDirection = direction;
		button.menuLevelList = button.levels = strip.gameObject;
		return button;
	}

	static void Menu()
	{
		strip = MenuScene.Strip();
		hangar = MenuScene.Go("Hangar");
		hangar.AddComponent<UIButton>();
		foreach (var focus in new[] { strip.gameObject, hangar }) {
			var selection = focus.AddComponent<LevelListSelection>();
			selection.levels = strip.gameObject;
			selection.hangar = hangar;
			selection.controller = strip;
		}
		// Each level's icon name is its level name plus "_icon", which the first test checks on
		// LV2's Sprite.
		foreach (var level in Object.FindObjectOfType<LevelManager>().levelConfig) level.menuIconName = level.level + "_icon";
	}

	static UISprite Part(string level, string part) => GameObject.Find(level).transform.Find(part).GetComponent<UISprite>();
	static float Alpha(string level, string part) => Part(level, part).alpha;

	[Fact]
	public void TheStripOpensOnTheNewestLevelAndSlidesBothWaysWithHoverAndTint()
	{
		Fresh.Start();
		PlayerPrefs.SetString(PersistentGameStateManager.NEWEST_UNLOCKED_LEVEL_NAME, "LV2");
		LevelSlideButton prev = null, next = null;
		MenuBgTint tint = null;
		ShowLevelController show = null;
		MenuScene.Boot(() => {
			Menu();
			prev = Slide("Prev", LevelSlideButton.SlideDirection.PREV);
			next = Slide("Next", LevelSlideButton.SlideDirection.NEXT);
			tint = MenuScene.Add<UISprite>("Bg").gameObject.AddComponent<MenuBgTint>();
			tint.defaultColor = Color.blue;
			tint.levelOverride = new System.Collections.Generic.List<MenuBgTint.Lv2Color> {
				new MenuBgTint.Lv2Color { level = "LV2", color = Color.red } };
			show = MenuScene.Add<ShowLevelController>("Show");
			show.levelButtons = new[] { MenuScene.Go("LV2Button", null, false) };
			show.levelButtons[0].AddComponent<LoadLevelButton>().levelToLoad = "LV2";
		});
		// The tint takes LV2's override color at boot, because LV2 was stored as the newest
		// unlocked level.
		Assert.Equal(Color.red, tint.GetComponent<UISprite>().color);
		Engine.Frame();
		Engine.Frame();
		Assert.True(show.levelButtons[0].activeSelf);
		// The strip opens with LV2 centred at 0, LV1 at -120 and Menu at -220. LV1 is at half
		// alpha and Menu at 0.6 scale.
		Assert.Equal(new[] { -220f, -120f, 0f }, new[] { MenuScene.X("Menu"), MenuScene.X("LV1"), MenuScene.X("LV2") });
		Assert.Equal(.5f, Alpha("LV1", "Sprite"));
		Assert.Equal(Vector3.one * .6f, GameObject.Find("Menu").transform.localScale);
		Assert.Equal("LV2_icon", Part("LV2", "Sprite").spriteName);
		Assert.False(Part("LV2", "SpriteLocked").enabled);

		// Selecting the hangar puts its button in Hover, and the slide that follows returns it to
		// Normal.
		UICamera.selectedObject = hangar;
		Assert.Equal(UIButtonColor.State.Hover, hangar.GetComponent<UIButton>().state);
		// Pressing down alone leaves LV1 at -120, and only the release slides the strip, which
		// settles within 0.5 s.
		MenuScene.Press(prev, true);
		Assert.Equal(-120f, MenuScene.X("LV1"));
		MenuScene.Press(prev);
		Assert.Equal(UIButtonColor.State.Normal, hangar.GetComponent<UIButton>().state);
		Engine.Run(.5f);
		Assert.Equal(new[] { -120f, 0f, 120f }, new[] { MenuScene.X("Menu"), MenuScene.X("LV1"), MenuScene.X("LV2") });
		Assert.Equal(new[] { 1f, 0f }, new[] { Alpha("LV1", "Hover"), Alpha("LV2", "Hover") });
		Assert.Equal("LV1", strip.CurrentShowedLevel.level);

		// Two next presses from LV1 leave LV2 centred at 0 with its hover shown, and selecting the
		// hangar again clears that hover within 0.5 s.
		MenuScene.Press(next);
		MenuScene.Press(next);
		Engine.Run(.5f);
		Assert.Equal(0f, MenuScene.X("LV2"));
		Assert.Equal(1f, Alpha("LV2", "Hover"));
		UICamera.selectedObject = hangar;
		Engine.Run(.5f);
		Assert.Equal(0f, Alpha("LV2", "Hover"));

		// After InitLevelLockState, UpdateColor falls back to the default blue.
		MenuScene.State.InitLevelLockState();
		tint.UpdateColor();
		Assert.Equal(Color.blue, tint.GetComponent<UISprite>().color);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void OnTvTheShownLevelLoadsOnlyWhileTheStripIsSelected(bool selected)
	{
		Fresh.Start();
		LevelSlideButton next = null;
		MenuLoadLevelButton play = null;
		MenuScene.Boot(() => {
			Object.FindObjectOfType<PersistentGameStateManager>().IsAndroidTV = true;
			Menu();
			next = Slide("Next", LevelSlideButton.SlideDirection.NEXT);
			play = MenuScene.Add<MenuLoadLevelButton>("Play");
			play.menuLevelList = strip.gameObject;
		});
		Engine.Frame();
		MenuScene.Press(next);
		// When the hangar is selected the strip loses focus, so the Play press loads nothing and
		// the level name stays "".
		if (!selected) UICamera.selectedObject = hangar;
		MenuScene.Press(play, true);
		Engine.Frame();
		Assert.Equal(selected ? "LV2" : "", Application.loadedLevelName);
	}
}
