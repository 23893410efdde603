/*
 * ApplyVisibility shows the first child label only while some weapon is available to buy. It must
 * be called from outside.
 */
using UnityEngine;

public class NewUpgradesMessage : MonoBehaviour {

    public void ApplyVisibility() {
        if (PersistentManager<GameStateManager>.Instance.weaponConfiguration.SomeWeaponAvailableToBuy()) {
            GetComponentInChildren<UILabel>().enabled = true;
        } else {
            GetComponentInChildren<UILabel>().enabled = false;
        }
    }
}
