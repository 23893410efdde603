using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Slot = WeaponSlot.SlotType;
using Dir = GridButton.SlideDirection;

public class HangarTests
{
	static NewHangarController hangar;
	static BuyButtonPC buyPC;
	static BuyButton buy;
	static HoveredItem details;
	static Dictionary<Dir, GridButton> grids;

	static UISprite Sprite(string name, Transform parent) => MenuScene.Add<UISprite>(name, parent);
	static UILabel Label(string name, Transform parent) => MenuScene.Add<UILabel>(name, parent);

	static HangarWeaponSlot Row(Slot slot, GameObject tile)
	{
		var row = MenuScene.Add<HangarWeaponSlot>(slot + "Row");
		row.slotType = slot;
		row.weaponTemplate = tile;
		row.buy = buyPC;
		row.gameObject.AddComponent<UIPlaySound>();
		Sprite("Background", row.transform);
		return row;
	}

	static GridButton Grid(Dir direction) => grids[direction];

	/// <summary>A new game, the hangar with a MAIN row (laser, plasma) and a LEFT row (rocket), both buy buttons.</summary>
	static void Build()
	{
		Fresh.Start();
		MenuScene.Boot(() => {
			MenuScene.Weapon("Plasma Cannon", "plasma", Slot.MAIN);
			MenuScene.Weapon("Rocket Pod", "rocket", Slot.LEFT);
			Object.FindObjectOfType<LocalizationManager>().entries = new List<LocalizationManager.Entry> {
				new LocalizationManager.Entry { code = "plasma_NAME", texts = new[] { "Plasma" } } };
			hangar = MenuScene.Add<NewHangarController>("Hangar");
			buyPC = MenuScene.Add<BuyButtonPC>("BuyPC");
			buyPC.menuWeaponSelect = hangar.gameObject;
			buyPC.labelBuy = MenuScene.Go("Buy", buyPC.transform);
			buyPC.labelEquip = MenuScene.Go("Equip", buyPC.transform);
			buyPC.labelEquipped = Label("Equipped", buyPC.transform);
			buyPC.labelLocked = Label("Locked", buyPC.transform);
			Label("Label", MenuScene.Go("Price", buyPC.transform).transform);
			buyPC.gameObject.AddComponent<ButtonInputMapper>();
			details = MenuScene.Add<HoveredItem>("Details");
			details.buyButton = buyPC;
			Sprite("Texture", details.transform);
			Sprite("Stats", details.transform);
			Label("Label", MenuScene.Go("Name", details.transform).transform);
			buy = MenuScene.Add<BuyButton>("Buy");
			buy.menuWeaponSelect = hangar.gameObject;
			buy.backgroundEnabled = Sprite("On", buy.transform);
			buy.backgroundDisabled = Sprite("Off", buy.transform);
			var t = buy.transform;
			buy.labelBuy = Label("Buy", t);
			buy.labelEquip = Label("Equip", t);
			buy.labelEquipped = Label("Equipped", t);
			buy.labelLocked = buy.dependency2WarningLabel = Label("Locked", t);
			buy.controllerIcon = MenuScene.Go("Pad", buy.transform);
			var tile = Engine.Prefab("Tile");
			tile.AddComponent<HangarWeaponTemplate>();
			foreach (string part in new[] { "WeaponTexture", "HoverTexture", "EquipedTexture", "WeaponTextureUnlocked", "WeaponTextureLocked" })
				Sprite(part, tile.transform);
			hangar.slots = new[] { Row(Slot.MAIN, tile), Row(Slot.LEFT, tile) };
			hangar.hoveredItem = details;
			hangar.buyButton = buy;
			grids = new Dictionary<Dir, GridButton>();
			foreach (Dir direction in System.Enum.GetValues(typeof(Dir))) {
				var grid = grids[direction] = MenuScene.Add<GridButton>(direction.ToString());
				grid.slideDirection = direction;
				grid.menuWeaponSelect = hangar.gameObject;
			}
		});
		MenuScene.State.InitGameState();
		Engine.Frame();
	}

	static string Shown => hangar.CurrentWeaponInMenu.WeapoinId;
	static string Main => MenuScene.State.GetCurrentWeaponId(Slot.MAIN);
	static float Marker(string tile) => GameObject.Find(tile).transform.Find("EquipedTexture").GetComponent<UISprite>().alpha;

	[Fact]
	public void APickedWeaponIsEquippedFromEitherBuyButtonWithItsDetailsShown()
	{
		Build();
		Assert.Equal("laser", Shown);
		Assert.True(buyPC.labelEquipped.gameObject.activeSelf);
		Assert.True(buy.backgroundDisabled.gameObject.activeSelf && !buy.controllerIcon.activeSelf);

		MenuScene.Press(Grid(Dir.NEXT));
		Assert.Equal("Plasma", details.transform.Find("Name").GetComponentInChildren<UILabel>().text);
		Assert.Equal("plasma_shop", details.transform.Find("Texture").GetComponent<UISprite>().spriteName);
		Assert.False(buyPC.transform.Find("Price").gameObject.activeSelf);
		Assert.True(buyPC.labelEquip.activeSelf && !buyPC.labelEquipped.gameObject.activeSelf);
		Assert.True(buy.labelEquip.gameObject.activeSelf && buy.controllerIcon.activeSelf);

		MenuScene.Press(buyPC, true);
		Assert.Equal("laser", Main);
		MenuScene.Press(buyPC);
		Assert.Equal("plasma", Main);
		Assert.True(buyPC.labelEquipped.gameObject.activeSelf && buy.labelEquipped.gameObject.activeSelf);
		Engine.Run(.5f);
		Assert.Equal(new[] { 0f, 1f }, new[] { Marker("laser"), Marker("plasma") });
		Assert.Equal(350, GameObject.Find("MAINRow").transform.Find("Background").GetComponent<UISprite>().width);

		GameObject.Find("laser").SendMessage("OnHover", true);
		Assert.Equal("laser", Shown);
		MenuScene.Press(buy);
		Assert.Equal("laser", Main);
		GameObject.Find("plasma").SendMessage("OnHover", true);
		MenuScene.Press(GameObject.Find("plasma").transform);
		Assert.Equal("plasma", Main);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(Dir.NEXT, 1)]
	[InlineData(Dir.DOWN, 1)]
	[InlineData(Dir.PREV, 0)]
	[InlineData(Dir.UP, 0)]
	public void GridButtonsPageForwardOrBackAndStopAtTheEnds(Dir direction, int page)
	{
		Build();
		MenuScene.Press(Grid(page == 1 ? Dir.PREV : Dir.NEXT));
		MenuScene.Press(Grid(direction));
		MenuScene.Press(Grid(direction));
		Assert.Equal(page == 1 ? "plasma" : "laser", Shown);
	}

	[Fact]
	public void ChoosingASlotRowOpensItAtItsEquippedWeaponWithASound()
	{
		Build();
		var left = GameObject.Find("LEFTRow");
		left.SendMessage("OnSelect", true);
		Assert.Equal(Slot.LEFT, hangar.CurrentMenuSlotType);
		Assert.Equal("rocket", Shown);
		Assert.True(buyPC.labelEquip.activeSelf);
		MenuScene.Press(left.transform);
		Assert.Equal(1, left.GetComponent<UIPlaySound>().playCount);
		MenuScene.Press(buyPC);
		Assert.Equal("rocket", MenuScene.State.GetCurrentWeaponId(Slot.LEFT));
		Assert.Equal("laser", Main);
	}

	[Fact]
	public void TheNewUpgradesNoticeHidesWhenNothingIsLeftToBuy()
	{
		Build();
		hangar.gameObject.AddComponent<NewUpgradesMessage>();
		var label = Label("Notice", hangar.transform);
		hangar.SendMessage("ApplyVisibility");
		Assert.False(label.enabled);
	}
}
