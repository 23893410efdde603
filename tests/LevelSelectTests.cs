using UnityEngine;
using Xunit;

public class LevelSelectTests
{
	static LevelListController strip;
	static GameObject hangar;

	static LevelSlideButton Slide(string name, LevelSlideButton.SlideDirection direction)
	{
		var button = I4.Add<LevelSlideButton>(name);
		button.slideDirection = direction;
		button.menuLevelList = button.levels = strip.gameObject;
		return button;
	}

	static void Menu()
	{
		strip = I4.Strip();
		hangar = I4.Go("Hangar");
		hangar.AddComponent<UIButton>();
		foreach (var focus in new[] { strip.gameObject, hangar }) {
			var selection = focus.AddComponent<LevelListSelection>();
			selection.levels = strip.gameObject;
			selection.hangar = hangar;
			selection.controller = strip;
		}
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
		I4.Boot(() => {
			Menu();
			prev = Slide("Prev", LevelSlideButton.SlideDirection.PREV);
			next = Slide("Next", LevelSlideButton.SlideDirection.NEXT);
			tint = I4.Add<UISprite>("Bg").gameObject.AddComponent<MenuBgTint>();
			tint.defaultColor = Color.blue;
			tint.levelOverride = new System.Collections.Generic.List<MenuBgTint.Lv2Color> {
				new MenuBgTint.Lv2Color { level = "LV2", color = Color.red } };
			show = I4.Add<ShowLevelController>("Show");
			show.levelButtons = new[] { I4.Go("LV2Button", null, false) };
			show.levelButtons[0].AddComponent<LoadLevelButton>().levelToLoad = "LV2";
		});
		Assert.Equal(Color.red, tint.GetComponent<UISprite>().color);
		Engine.Frame();
		Engine.Frame();
		Assert.True(show.levelButtons[0].activeSelf);
		Assert.Equal(new[] { -220f, -120f, 0f }, new[] { I4.X("Menu"), I4.X("LV1"), I4.X("LV2") });
		Assert.Equal(.5f, Alpha("LV1", "Sprite"));
		Assert.Equal(Vector3.one * .6f, GameObject.Find("Menu").transform.localScale);
		Assert.Equal("LV2_icon", Part("LV2", "Sprite").spriteName);
		Assert.False(Part("LV2", "SpriteLocked").enabled);

		UICamera.selectedObject = hangar;
		Assert.Equal(UIButtonColor.State.Hover, hangar.GetComponent<UIButton>().state);
		I4.Press(prev, true);
		Assert.Equal(-120f, I4.X("LV1"));
		I4.Press(prev);
		Assert.Equal(UIButtonColor.State.Normal, hangar.GetComponent<UIButton>().state);
		Engine.Run(.5f);
		Assert.Equal(new[] { -120f, 0f, 120f }, new[] { I4.X("Menu"), I4.X("LV1"), I4.X("LV2") });
		Assert.Equal(new[] { 1f, 0f }, new[] { Alpha("LV1", "Hover"), Alpha("LV2", "Hover") });
		Assert.Equal("LV1", strip.CurrentShowedLevel.level);

		I4.Press(next);
		I4.Press(next);
		Engine.Run(.5f);
		Assert.Equal(0f, I4.X("LV2"));
		Assert.Equal(1f, Alpha("LV2", "Hover"));
		UICamera.selectedObject = hangar;
		Engine.Run(.5f);
		Assert.Equal(0f, Alpha("LV2", "Hover"));

		I4.State.InitLevelLockState();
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
		I4.Boot(() => {
			Object.FindObjectOfType<PersistentGameStateManager>().IsAndroidTV = true;
			Menu();
			next = Slide("Next", LevelSlideButton.SlideDirection.NEXT);
			play = I4.Add<MenuLoadLevelButton>("Play");
			play.menuLevelList = strip.gameObject;
		});
		Engine.Frame();
		I4.Press(next);
		if (!selected) UICamera.selectedObject = hangar;
		I4.Press(play, true);
		Engine.Frame();
		Assert.Equal(selected ? "LV2" : "", Application.loadedLevelName);
	}
}
