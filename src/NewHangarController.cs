using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hangar shop: one row of weapon tiles per slot type, the selected slot and the selected weapon
/// ("page") in it. Buys and equips that weapon and keeps the rows, the detail panel and its buy
/// button in step. The mobile BuyButton drives it as well.
/// </summary>
public class NewHangarController : MonoBehaviour {

	/// <summary>
	/// The first row's slot is selected when the hangar opens.
	/// </summary>
	public HangarWeaponSlot[] slots;
	public HoveredItem hoveredItem;
	/// <summary>
	/// The mobile buy button, where the hangar has one: its state follows the shown weapon.
	/// </summary>
	public BuyButton buyButton;

	private WeaponSlot.SlotType _slotType;
	private int _page;

	public WeaponSlot.SlotType CurrentMenuSlotType {
		get { return _slotType; }
	}

	public WeaponConfig.Definition CurrentWeaponInMenu {
		get { return Definitions(_slotType)[_page]; }
	}

	private void Start() {
		foreach (HangarWeaponSlot slot in slots) {
			slot.InitTiles(this);
		}
		_slotType = slots[0].slotType;
		_page = EquippedPage(_slotType);
		// Init also initialises the buy button, which reads the slot and weapon set above.
		hoveredItem.Init();
		Show();
	}

	/// <summary>
	/// Pays the price from the saved money and marks the weapon bought; it is not equipped.
	/// </summary>
	public void BuyWeapon() {
		PersistentGameStateManager state = PersistentManager<PersistentGameStateManager>.Instance;
		state.PlayerMoney -= CurrentWeaponInMenu.price;
		state.SetWeaponBought(CurrentWeaponInMenu.WeapoinId);
		state.Save();
		Show();
	}

	public void EquipWeapon() {
		PersistentGameStateManager state = PersistentManager<PersistentGameStateManager>.Instance;
		state.SaveWeapon(_slotType, CurrentWeaponInMenu.WeapoinId);
		state.Save();
		Show();
	}

	/// <summary>
	/// Gives the current row the NGUI selection back and shows the current weapon again.
	/// </summary>
	public void SelectCurrent() {
		UICamera.selectedObject = Row(_slotType).gameObject;
		Show();
	}

	/// <summary>
	/// Opens the slot at its equipped weapon.
	/// </summary>
	public void ChangeWeaponSlotType(WeaponSlot.SlotType slotType) {
		Select(EquippedPage(slotType), slotType);
	}

	/// <summary>
	/// The row left behind loses its hover and shrinks back to its equipped weapon.
	/// </summary>
	public void Select(int page, WeaponSlot.SlotType slotType) {
		HangarWeaponSlot row = Row(_slotType);
		row.SetOffHoverAt(_page);
		if (slotType != _slotType) {
			row.Refresh(EquippedPage(_slotType));
		}
		_slotType = slotType;
		_page = page;
		Show();
	}

	/// <summary>
	/// Stops at the last weapon of the slot.
	/// </summary>
	public void slidePageNext() {
		if (_page < Definitions(_slotType).Count - 1) {
			Select(_page + 1, _slotType);
		}
	}

	public void slidePagePrev() {
		if (_page > 0) {
			Select(_page - 1, _slotType);
		}
	}

	private void Show() {
		HangarWeaponSlot row = Row(_slotType);
		row.Refresh(_page);
		row.SetOnHoverAt(_page);
		hoveredItem.UpdateState(CurrentWeaponInMenu);
		if (buyButton) {
			buyButton.ChangeState();
		}
	}

	private HangarWeaponSlot Row(WeaponSlot.SlotType slotType) {
		return System.Array.Find(slots, s => s.slotType == slotType);
	}

	private List<WeaponConfig.Definition> Definitions(WeaponSlot.SlotType slotType) {
		return PersistentManager<GameStateManager>.Instance.weaponConfiguration.GetDefinitionsBySlot(slotType);
	}

	/// <summary>
	/// Page 0 when nothing in the slot is equipped, as in HangarWeaponSlot.
	/// </summary>
	private int EquippedPage(WeaponSlot.SlotType slotType) {
		string id = PersistentManager<PersistentGameStateManager>.Instance.GetCurrentWeaponId(slotType);
		return Mathf.Max(0, Definitions(slotType).FindIndex(d => d.WeapoinId == id));
	}
}
