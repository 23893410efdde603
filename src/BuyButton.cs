/*
 * Drives a weapon-shop button with six states for the weapon currently shown by the
 * NewHangarController found on menuWeaponSelect. ChangeState reads the persisted game state to
 * pick a state. ChangeStateGUI hides every visual and turns on the set for that state. OnPress
 * calls BuyWeapon or EquipWeapon on release and then runs ChangeState again, so the button follows
 * the new persisted state. Awake must cache the controller before ChangeState is called.
 */
using UnityEngine;

public class BuyButton : MonoBehaviour {

    public GameObject menuWeaponSelect;

    public UISprite backgroundEnabled;
    public UISprite backgroundDisabled;
    public UILabel labelBuy;
    public UILabel labelEquipped;
    public UILabel labelEquip;
    public UILabel labelLocked;

    public UILabel dependency2WarningLabel;

    public GameObject controllerIcon;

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
    /// <summary>
    /// Last state applied by ChangeStateGUI, which OnPress reads. Because it starts as EQUIPPED,
    /// presses do nothing until ChangeState has run once.
    /// </summary>
    private State _currentState = State.EQUIPPED;

    private void Awake()
    {
        weaponSelectController = menuWeaponSelect.GetComponent<NewHangarController>();
    }

    public void ChangeState()
    {
        // Checks run in a fixed priority: equipped in the current slot, owned, first dependency,
        // second dependency, then money. The first match sets the state and returns, so an owned
        // weapon never shows as locked.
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


        // A null or empty dependency name counts as no requirement.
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

        // Buying with exactly enough money is allowed. With 500 money and a price of 500,
        // afterBuyMoney is 0 and the state is BUY; a price of 700 gives -200 and NOT_ENOGH_MONEY.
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

        // Every visual is switched off first, so each branch below only turns on what its state
        // needs.
        DisableButtonStateUI();

        if (state == State.BUY)
        {
            backgroundEnabled.gameObject.SetActive(true);
            labelBuy.gameObject.SetActive(true);
			controllerIcon.SetActive(true);
        }
        else if (state == State.EQUIP)
        {
            backgroundEnabled.gameObject.SetActive(true);
            labelEquip.gameObject.SetActive(true);
			controllerIcon.SetActive(true);
        }
        else if (state == State.EQUIPPED)
        {
            backgroundDisabled.gameObject.SetActive(true);
            labelEquipped.gameObject.SetActive(true);
			controllerIcon.SetActive(false);
        }
        else if (state == State.NOT_ENOGH_MONEY)
        {
            // Shows the Buy label on the disabled background with no controller icon, so it looks
            // like BUY but inactive.
            backgroundDisabled.gameObject.SetActive(true);
            labelBuy.gameObject.SetActive(true);
			controllerIcon.SetActive(false);
        }
        else if (state == State.DEPENDENCY1_NOT_SATISFIED)
        {
            backgroundDisabled.gameObject.SetActive(true);
            labelLocked.gameObject.SetActive(true);
			controllerIcon.SetActive(false);
        }
		else if (state == State.DEPENDENCY2_NOT_SATISFIED)
		{
			backgroundDisabled.gameObject.SetActive(true);
			labelLocked.gameObject.SetActive(true);
			// Only this state shows the extra warning label; otherwise it looks the same as the
			// first dependency state.
			dependency2WarningLabel.gameObject.SetActive(true);
			controllerIcon.SetActive(false);
		}
    }

    private void DisableButtonStateUI()
    {
        backgroundEnabled.gameObject.SetActive(false);
        backgroundDisabled.gameObject.SetActive(false);
        labelBuy.gameObject.SetActive(false);
        labelEquipped.gameObject.SetActive(false);
        labelEquip.gameObject.SetActive(false);
        labelLocked.gameObject.SetActive(false);
		dependency2WarningLabel.gameObject.SetActive(false);
    }

    private void OnPress(bool isPressed)
    {
        // Acts on release only, and only in BUY or EQUIP; every other state ignores the press.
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
        }
    }
}
