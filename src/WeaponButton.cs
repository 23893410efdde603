using UnityEngine;

/// <summary>
/// HUD fire button of one weapon slot: pressing starts the slot's weapon shooting and releasing
/// stops it, as the gamepad buttons do in AxisController. TEHUDVisibility disables it (and freezes
/// the slot in InputMapper) while the HUD buttons are hidden: a disabled button, or a press while
/// paused, does not start shooting, but a release always stops it.
/// </summary>
public class WeaponButton : MonoBehaviour {

	public WeaponSlot.SlotType weaponSlot;

	private void OnPress(bool isPressed) {
		Weapon weapon = WeaponSlot.GetWeaponSlot(weaponSlot).Weapon;
		if (!isPressed) {
			weapon.StopShooting();
		} else if (enabled && !PersistentManager<GameStateManager>.Instance.IsPaused) {
			weapon.Shoot();
		}
	}
}
