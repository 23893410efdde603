/*
 * Plays the credits animation, then returns to the main menu when the CreditsAnimation clip ends.
 */
using UnityEngine;
using System.Collections;

public class PlayEndGameCredits : MonoBehaviour {

    private Animation _animation;

    void Awake() {
        _animation = GetComponent<Animation>();
        _animation.Play();
        StartCoroutine(OpenMenu());
    }

    IEnumerator OpenMenu() {
        // A clip named CreditsAnimation must exist on the Animation. WaitForSeconds counts scaled
        // time.
        yield return new WaitForSeconds(_animation["CreditsAnimation"].length);
        _animation.Stop();
        PersistentManager<LevelManager>.Instance.LoadMenu();
    }
}
