/*
 * On release, turns off the iCloud option, saves PlayerPrefs, resets the whole game state and logs
 * the reset, then shows the submenu.
 */
using UnityEngine;

public class ResetGameButton : MonoBehaviour {

    public GameObject subMenu;
    public GameObject thisMenu;

    void OnPress(bool isDown) {
        if (isDown == false) {
            // The option is turned off and saved before the state reset runs.
            PersistentManager<OptionsManager>.Instance.SetBool(OptionsManager.Option.B_ICLOUD, false);
            PlayerPrefs.Save();
            PersistentManager<PersistentGameStateManager>.Instance.InitGameState();
            PersistentManager<AnalyticsManager>.Instance.LogEvent(AnalyticsManager.AnalyticsEvent.GAME_STATE_RESET);
            this.subMenu.SetActive(true);
            this.thisMenu.SetActive(false);
        }
    }
}
