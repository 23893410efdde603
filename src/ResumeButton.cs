/*
 * Undoes PauseButton.ShowMenu: it restores the HUD buttons, resumes the game, closes the pause
 * menu and shows the hidden widgets again. The skip-cutscene and choice containers reappear only
 * if PauseButton recorded them as visible. Those two flags are then cleared, so a later pause
 * records them afresh.
 */
using UnityEngine;

public class ResumeButton : MonoBehaviour {
    public GameObject pauseMenu;
    public GameObject darkScreenSprite;
    public TEHUDVisibility teHUDVisibility;

    public GameObject skipCutsceneContainer;
    public PauseButton pauseButton;

    public GameObject choicesConatiner;
	
	void OnPress(bool isDown) {
		if (isDown == false) {
            Resume();
        }
	}

    public void Resume() {
        // Passes the button state saved at pause to Enable.
        this.teHUDVisibility.Enable(this.pauseButton.ButtonsWereEnabled);
        PersistentManager<GameStateManager>.Instance.Resume();
        pauseMenu.SetActive(false);
        foreach (UIWidget widget in this.pauseButton.widgetsToHide) {
            widget.enabled = true;
        }
        if (this.pauseButton.SkipCutsceneButtonWasEnabled) {
            this.skipCutsceneContainer.SetActive(true);
            this.pauseButton.SkipCutsceneButtonWasEnabled = false;
        }
        if (this.pauseButton.ChoicesWeraEnabled) {
            this.choicesConatiner.SetActive(true);
            this.pauseButton.ChoicesWeraEnabled = false;
        }
        // Hides the dark overlay that ShowMenu turned on.
        this.darkScreenSprite.SetActive(false);
    }
}
