/*
 * Opens the in-game pause menu on release of the button, or when the application regains focus,
 * and records what it hides so ResumeButton can restore it. Notifications for a failed objective,
 * a completed level or player agony disable the component. A restored checkpoint enables it again.
 * ShowMenu gives up while any StopGamePanel is active. Otherwise it hides HUD parts, stores which
 * were visible in the public flags, and pauses the game.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {

    public GameObject pauseMenu;
    public UISprite darkScreenSprite;
    public TEHUDVisibility teHUDVisibility;

    public GameObject skipCutsceneContainer;
    public GameObject buttonsContainer;
    public ResumeButton resumeButton;

    public UIWidget[] widgetsToHide;

    /// <summary>
    /// Set true by ShowMenu only when the container was visible. ResumeButton clears it after
    /// showing the container again.
    /// </summary>
    private bool _skipCutsceneButtonWasEnabled;
    public bool SkipCutsceneButtonWasEnabled {
        get { return this._skipCutsceneButtonWasEnabled; }
        set { this._skipCutsceneButtonWasEnabled = value; }
    }

    public GameObject choiceContainer;
    /// <summary>
    /// Copy of the HUD's ButtonsActive taken at pause time. It is passed to TEHUDVisibility.Disable
    /// and later to Enable.
    /// </summary>
    private bool _buttonsWereEnabled;
    public bool ButtonsWereEnabled {
        get { return this._buttonsWereEnabled; }
        set { this._buttonsWereEnabled = value; }
    }

    private bool _choicesWereEnabled;
    public bool ChoicesWeraEnabled {
        get { return this._choicesWereEnabled; }
        set { this._choicesWereEnabled = value; }
    }

    public BoxCollider turnOff;

    void Awake() {
        NotificationManager.Instance.AddListener(this.OnGameStop, NotificationType.OnObjectiveFailed);
        NotificationManager.Instance.AddListener(this.OnGameStop, NotificationType.OnLevelCompleted);
        NotificationManager.Instance.AddListener(this.OnGameStop, NotificationType.OnPlayerAgony);
        NotificationManager.Instance.AddListener(this.OnCheckpoint, NotificationType.OnCheckpointRestored);
    }

    void OnDestroy() {
        // Unregistering is skipped when NotificationManager has no instance.
        if (NotificationManager.HasInstance) {
            NotificationManager.Instance.RemoveListeners(this.OnGameStop, this.OnCheckpoint);
        }
    }

    void OnApplicationFocus(bool focusStatus) {
        // Regaining focus opens the pause menu only where a press could: not while paused, after the
        // game has stopped or while the HUD forbids pausing.
        if (focusStatus && this.enabled && !PersistentManager<GameStateManager>.Instance.IsPaused && this.teHUDVisibility.PauseAllowed) {
            ShowMenu();
        }
    }

    void OnGameStop(Notification note) {
        this.enabled = false;
    }

    void OnCheckpoint(Notification note) {
        this.enabled = true;
    }

    void OnPress(bool isDown) {
        if (!isDown && !PersistentManager<GameStateManager>.Instance.IsPaused && this.teHUDVisibility.PauseAllowed) {
            ShowMenu();
        }
    }

    protected void ShowMenu() {
        // Any StopGamePanel active in the hierarchy stops ShowMenu before anything changes.
        StopGamePanel [] stopGamePanels = GameObject.FindObjectsOfType<StopGamePanel>();
        foreach (StopGamePanel panel in stopGamePanels) {
            if (panel.gameObject.activeInHierarchy) {
                return;
            }
        }
        PersistentManager<AnalyticsManager>.Instance.LogEvent(AnalyticsManager.AnalyticsEvent.SCREEN_PAUSE);
        pauseMenu.SetActive(true);
        darkScreenSprite.gameObject.SetActive(true);
        darkScreenSprite.alpha = 0.5f;
        foreach (UIWidget widget in widgetsToHide) {
            widget.enabled = false;
        }
        // Only a visible container is recorded, so a container already hidden stays hidden on
        // resume.
        if (skipCutsceneContainer.activeInHierarchy) {
            this._skipCutsceneButtonWasEnabled = true;
            skipCutsceneContainer.SetActive(false);
        }
        if (this.choiceContainer.activeInHierarchy) {
            this._choicesWereEnabled = true;
            this.choiceContainer.SetActive(false);
        }
        this._buttonsWereEnabled = this.teHUDVisibility.ButtonsActive;
        this.teHUDVisibility.Disable(this._buttonsWereEnabled);
        // Pausing comes last, after every HUD change.
        PersistentManager<GameStateManager>.Instance.Pause();
    }
}
