/*
 * Checks the Android layout components and the TV menu button. MoveOnAndroid is expected to move
 * its panel from y 100 to 118, swap its Game Center sprites and button sprite names to the Google
 * Play name, and show the Google Play icon. MoveGOOnAndroid shifts its object up by its offset.
 * After the sprite is renamed by hand, the first CloudPrefs.Synchronize puts the Google Play name
 * back and a second one leaves the change alone, without moving the panel again. TvMenuButton is
 * expected to show its selected sprite while it is UICamera's selected object or hovered, and its
 * normal sprite otherwise, including after being re-enabled.
 */
using UnityEngine;
using Xunit;

public class PlatformLayoutTests
{
	[Fact]
	public void AndroidLayoutSwapsToGooglePlayArtAndShiftsUp()
	{
		Fresh.Start();
		UISprite sprite = null, icon = null;
		UIButton button = null;
		Transform panel = null, shifted = null;
		Engine.BuildScene(() => {
			panel = World.Add<MoveOnAndroid>("Social", null, new Vector3(0, 100, 0)).transform;
			sprite = World.Add<UISprite>("Achievements", panel);
			button = World.Add<UISprite>("Leaderboards", panel).gameObject.AddComponent<UIButton>();
			icon = World.Add<UISprite>("GoogleIcon", panel);
			icon.enabled = false;
			var move = panel.GetComponent<MoveOnAndroid>();
			move.gameCenterSprites = new[] { sprite };
			move.gameCenterButtons = new[] { button };
			move.googlePlayGamesIcon = icon;
			move.googlePlayButtonSpriteName = "gpg_button";
			shifted = World.Add<MoveGOOnAndroid>("Logo", null, new Vector3(0, 50, 0)).transform;
			shifted.GetComponent<MoveGOOnAndroid>().offset = 30;
		});
		Assert.Equal(118f, panel.localPosition.y);
		// The offset of 30 lifts the logo from 50 to 80.
		Assert.Equal(80f, shifted.localPosition.y);
		Assert.Equal("gpg_button", sprite.spriteName);
		Assert.Equal("gpg_button", button.normalSprite);
		Assert.True(icon.enabled);

		// The first sync reapplies the Google Play name, but the second leaves "game_center" in
		// place, and the panel stays at 118, so it is not shifted twice.
		sprite.spriteName = "game_center";
		CloudPrefs.Synchronize();
		Assert.Equal("gpg_button", sprite.spriteName);
		sprite.spriteName = "game_center";
		CloudPrefs.Synchronize();
		Assert.Equal("game_center", sprite.spriteName);
		Assert.Equal(118f, panel.localPosition.y);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TvButtonShowsTheSelectedSpriteWhileSelectedOrHovered()
	{
		Fresh.Start();
		TvMenuButton tv = null, other = null;
		Engine.BuildScene(() => {
			foreach (string name in new[] { "Play", "Options" }) {
				var b = World.Add<TvMenuButton>(name);
				b.normal = World.Add<UISprite>("Normal", b.transform);
				b.selected = World.Add<UISprite>("Selected", b.transform);
				b.selected.gameObject.SetActive(false);
				if (tv == null) tv = b; else other = b;
			}
		});
		// A button counts as lit only when its selected sprite is active and its normal sprite is
		// not.
		System.Func<TvMenuButton, bool> lit = b => b.selected.gameObject.activeSelf && !b.normal.gameObject.activeSelf;

		UICamera.selectedObject = tv.gameObject;
		Assert.True(lit(tv));
		UICamera.selectedObject = other.gameObject;
		Assert.False(lit(tv));
		Assert.True(lit(other));
		tv.SendMessage("OnHover", true);
		Assert.True(lit(tv));
		tv.SendMessage("OnHover", false);
		Assert.False(lit(tv));
		// The Options button is neither selected nor hovered, so re-enabling it must bring back
		// its normal sprite.
		other.gameObject.SetActive(false);
		other.gameObject.SetActive(true);
		Assert.False(lit(other));

		Assert.Empty(Engine.Errors);
	}
}
