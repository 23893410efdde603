/*
 * Weapon-shop buy button whose state choice matches BuyButton, but it only swaps labels. It hides
 * itself when the controller has no slot type, and it answers an unaffordable press with a
 * localized confirmation box. HoveredItem.Init calls Init, which caches the controller, applies
 * the first state and then fetches the ButtonInputMapper. HangarWeaponTemplate forwards tile
 * presses to the public OnPress, so pressing a tile acts like pressing this button.
 */
using UnityEngine;

public class BuyButtonPC : MonoBehaviour {

	public GameObject menuWeaponSelect;

	public GameObject labelBuy;
	public UILabel labelEquipped;
	public GameObject labelEquip;
	public UILabel labelLocked;

	public GenericConfirmationBox confirmation;

	public enum State
	{
		BUY,
		EQUIP,
		EQUIPPED,
		NOT_ENOGH_MONEY,
		DEPENDENCY1_NOT_SATISFIED,
		DEPENDENCY2_NOT_SATISFIED
	}

	private NewHangarController weaponSelectController;
	private ButtonInputMapper mapper;
	private State _currentState = State.EQUIPPED;

	public void Init()
	{
		weaponSelectController = menuWeaponSelect.GetComponent<NewHangarController>();
		ChangeState();

		mapper = GetComponent<ButtonInputMapper>();
	}

	public void ChangeState()
	{
		// With slot type NONE the object is deactivated, but the state is still evaluated below,
		// so the labels are already set when it is shown again.
		if (weaponSelectController.CurrentMenuSlotType == WeaponSlot.SlotType.NONE)
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
		}

		
		if (weaponSelectController.CurrentWeaponInMenu.WeapoinId ==
			PersistentManager<PersistentGameStateManager>.Instance.GetCurrentWeaponId(
				weaponSelectController.CurrentMenuSlotType))
		{
			ChangeStateGUI(State.EQUIPPED);
			return;
		}
		
		bool isBought =
			PersistentManager<PersistentGameStateManager>.Instance.IsWeaponBought(
				weaponSelectController.CurrentWeaponInMenu.WeapoinId);
		
		if (isBought)
		{
			ChangeStateGUI(State.EQUIP);
			return;
		}
		
		
		if (!string.IsNullOrEmpty(weaponSelectController.CurrentWeaponInMenu.dependencyWeaponName1)
			&& !PersistentManager<PersistentGameStateManager>.Instance.IsWeaponBought(
				weaponSelectController.CurrentWeaponInMenu.dependencyWeaponName1))
		{
			ChangeStateGUI(State.DEPENDENCY1_NOT_SATISFIED);
			
			return;
		}
		
		if (!string.IsNullOrEmpty(weaponSelectController.CurrentWeaponInMenu.dependencyWeaponName2)
			&& !PersistentManager<PersistentGameStateManager>.Instance.IsWeaponBought(
				weaponSelectController.CurrentWeaponInMenu.dependencyWeaponName2))
		{
			ChangeStateGUI(State.DEPENDENCY2_NOT_SATISFIED);
			
			return;
		}
		
		int playerMoney = PersistentManager<PersistentGameStateManager>.Instance.PlayerMoney;
		
		int afterBuyMoney = playerMoney - weaponSelectController.CurrentWeaponInMenu.price;
		
		if (afterBuyMoney < 0)
		{
			ChangeStateGUI(State.NOT_ENOGH_MONEY);
		}
		else
		{
			ChangeStateGUI(State.BUY);
		}
	}

	private void ChangeStateGUI(State state)
	{
		_currentState = state;
		
		// With no background switching, BUY and NOT_ENOGH_MONEY show the same label, as do both
		// dependency states. Only _currentState tells them apart in OnPress.
		DisableButtonStateUI();
		
		if (state == State.BUY)
		{
			labelBuy.gameObject.SetActive(true);
		}
		else if (state == State.EQUIP)
		{
			labelEquip.gameObject.SetActive(true);
		}
		else if (state == State.EQUIPPED)
		{
			labelEquipped.gameObject.SetActive(true);
		}
		else if (state == State.NOT_ENOGH_MONEY)
		{
			labelBuy.gameObject.SetActive(true);
		}
		else if (state == State.DEPENDENCY1_NOT_SATISFIED)
		{
			labelLocked.gameObject.SetActive(true);
		}
		else if (state == State.DEPENDENCY2_NOT_SATISFIED)
		{
			labelLocked.gameObject.SetActive(true);
		}
	}

	private void DisableButtonStateUI()
	{
		labelBuy.gameObject.SetActive(false);
		labelEquipped.gameObject.SetActive(false);
		labelEquip.gameObject.SetActive(false);
		labelLocked.gameObject.SetActive(false);
	}

	public void OnPress(bool isPressed)
	{
		if (!isPressed)
		{
			if (_currentState == State.BUY)
			{
				weaponSelectController.BuyWeapon();
				ChangeState();
			}
			else if (_currentState == State.EQUIP)
			{
				weaponSelectController.EquipWeapon();
				ChangeState();
			}
			else if (_currentState == State.NOT_ENOGH_MONEY)
			{
				// Turns the input mapper off while the box is open. Only the callback's release
				// branch turns it back on.
				mapper.enabled = false;

				confirmation.Show(PersistentManager<LocalizationManager>.Instance.GetLocalizedText("not_enough"), (down) =>
				     {
						if (!down)
						{
							confirmation.Close();

							mapper.enabled = true;
							// Called only after the box is closed and input is restored.
							weaponSelectController.SelectCurrent();
						}    
				     });
			}

		}
	}
}
