/*
 * On release, resets achievements through the game center controller, then swaps this menu for its
 * submenu.
 */
using UnityEngine;

public class ResetAchievementsButton : MonoBehaviour {
    
    public GameObject subMenu;
    public GameObject thisMenu;

    void OnPress(bool isPressed) {
        if (!isPressed) {
            PersistentManager<GameCenterController>.Instance.ResetAchievements();
            this.subMenu.SetActive(true);
            this.thisMenu.SetActive(false);
        }
    }

}
