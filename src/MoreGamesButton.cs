/*
 * Receives press events but takes no action on either press or release.
 */
using UnityEngine;

public class MoreGamesButton : MonoBehaviour {

    public GameObject playHavenContentRequester;

    void OnPress(bool isPressed) {
        if (!isPressed) {
        }
    }
}
