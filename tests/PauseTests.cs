/*
 * Builds LV1 through LoadedLevel.Level with a HUD, a pause menu, a resume button and a
 * StopGamePanel. Both buttons share the menu, dark sprite, HUD, skip and choice containers, and
 * the menu, dark sprite, choices and stop panel start inactive. Tests press pause and resume and
 * check that the menu, the HUD parts, time, analytics and resume notifications follow. They also
 * check that losing focus pauses the game unless an objective has failed, and that the stop panel
 * fades in over its tween time, blocks pause, and stops the game only if it is still enabled when
 * the fade ends.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PauseTests
{
    /// <summary>
    /// These fields are only set by Scene's build delegate, so every test must call Scene before
    /// using them.
    /// </summary>
    GameObject _menu, _skip, _buttons, _resume;
    UILabel _score;
    PauseButton _pause;
    StopGamePanel _stop;

    void Scene()
    {
        LoadedLevel.Level("LV1", () =>
        {
            var hud = new GameObject("HUD").AddComponent<TEHUDVisibility>();
            hud.hudPanel = hud.gameObject.AddComponent<UIPanel>();
            hud.standaloneSteerSwitch = hud.gameObject.AddComponent<ButtonsSteerSwitch>();
            hud.standaloneSteerSwitch.buttons = new Transform[0];
            hud.buttonContainer = _buttons = new GameObject("Buttons");
            hud.hudContainers = new List<GameObject>();
            _menu = new GameObject("PauseMenu");
            var dark = new GameObject("Dark").AddComponent<UISprite>();
            _skip = new GameObject("Skip");
            var choices = new GameObject("Choices");
            _score = new GameObject("Score").AddComponent<UILabel>();
            _pause = new GameObject("Pause").AddComponent<PauseButton>();
            _pause.pauseMenu = _menu;
            _pause.darkScreenSprite = dark;
            _pause.teHUDVisibility = hud;
            _pause.skipCutsceneContainer = _skip;
            _pause.choiceContainer = choices;
            _pause.widgetsToHide = new UIWidget[] { _score };
            _resume = new GameObject("Resume");
            _resume.transform.SetParent(_menu.transform);
            var resume = _resume.AddComponent<ResumeButton>();
            resume.pauseMenu = _menu;
            resume.darkScreenSprite = dark.gameObject;
            resume.teHUDVisibility = hud;
            resume.skipCutsceneContainer = _skip;
            resume.pauseButton = _pause;
            resume.choicesConatiner = choices;
            // tweenTime of 0.5 s sets the timing the stop panel tests rely on: about halfway at
            // 0.25 s and finished by 0.6 s.
            _stop = new GameObject("StopPanel").AddComponent<StopGamePanel>();
            _stop.tweenTime = 0.5f;
            _stop.blockingCollider = _stop.gameObject.AddComponent<BoxCollider>();
            new GameObject("Fade").AddComponent<UILabel>().transform.SetParent(_stop.transform);
            // Starting these inactive is the state the pause and stop tests compare against.
            foreach (var g in new[] { _menu, dark.gameObject, choices, _stop.gameObject }) g.SetActive(false);
        });
    }

    /// <summary>
    /// Sends a press and then a release, a full click. MenuScene.Press sends only one of the two.
    /// </summary>
    static void Press(GameObject go) { go.SendMessage("OnPress", true); go.SendMessage("OnPress", false); }

    /// <summary>
    /// This advances the engine by half a second as a side effect, so each call also moves fades
    /// and timers forward.
    /// </summary>
    static bool TimeRuns()
    {
        float t = Time.time;
        Engine.Run(0.5f);
        return Time.time > t;
    }

    [Fact]
    public void PauseStopsTimeAndHidesTheHudResumeBringsThemBack()
    {
        Fresh.Start();
        Scene();
        int resumed = 0;
        // Counts OnGameResumed notifications, so the resume test can require exactly one.
        NotificationManager.Instance.AddListener(n => resumed++, NotificationType.OnGameResumed);

        Press(_pause.gameObject);
        Assert.True(_menu.activeSelf);
        // Pausing hides the skip container, the HUD button container and the score label listed in
        // widgetsToHide.
        Assert.False(_skip.activeSelf || _buttons.activeSelf || _score.enabled);
        Assert.False(TimeRuns());
        Assert.Contains("SCREEN_PAUSE", PersistentManager<AnalyticsManager>.Instance.LoggedEvents);
        // Focus is regained while the game is already paused, before resume is pressed.
        Engine.Focus(true);

        Press(_resume);
        Assert.False(_menu.activeSelf);
        Assert.True(_skip.activeSelf && _buttons.activeSelf && _score.enabled);
        Assert.Equal(1, resumed);
        Assert.True(TimeRuns());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AfterFocusLossTheGameIsPausedInItsMenu()
    {
        Fresh.Start();
        Scene();
        // A focus loss followed by a regain must leave the pause menu open with time stopped.
        Engine.Focus(false);
        Engine.Focus(true);
        Assert.True(_menu.activeSelf);
        Assert.False(TimeRuns());
        Press(_resume);
        // Once an objective has failed, regaining focus must not open the pause menu again.
        NotificationManager.Instance.SendNotification(NotificationType.OnObjectiveFailed);
        Engine.Focus(true);
        Assert.False(_menu.activeSelf);
    }

    [Fact]
    public void StopPanelFadesInBlockingInputAndPauseThenStopsTheGame()
    {
        Fresh.Start();
        Scene();
        int stopped = 0;
        StopGamePanel.Handler onStop = () => stopped++;
        StopGamePanel.GameStopped += onStop;
        try
        {
            _stop.gameObject.SetActive(true);
            var fade = _stop.GetComponentInChildren<UILabel>();
            Engine.Run(0.25f);
            // At 0.25 s of a 0.5 s fade, both the label alpha and the listener volume must be
            // strictly between their ends.
            Assert.InRange(fade.alpha, 0.01f, 0.99f);
            Assert.InRange(AudioListener.volume, 0.01f, 0.99f);
            Assert.True(_stop.blockingCollider.enabled);
            Assert.Equal(0, stopped);
            // While the panel is fading, a pause press must not open the menu.
            Press(_pause.gameObject);
            Assert.False(_menu.activeSelf);

            // 0.25 s plus 0.35 s is 0.6 s, past the 0.5 s tween. The fade is then full, time is
            // stopped, the collider is released and GameStopped has fired exactly once.
            Engine.Run(0.35f);
            Assert.Equal(1f, fade.alpha);
            Assert.Equal(0f, Time.timeScale);
            Assert.False(_stop.blockingCollider.enabled);
            Assert.Equal(1, stopped);
        }
        finally { StopGamePanel.GameStopped -= onStop; }
    }

    [Fact]
    public void StopPanelDisabledMidFadeDoesNotStopTheGame()
    {
        Fresh.Start();
        Scene();
        _stop.gameObject.SetActive(true);
        Engine.Run(0.2f);
        _stop.gameObject.SetActive(false);
        // && short-circuits, so the second half-second runs only if the first passed. Time must
        // keep running for a full second after the panel is disabled mid-fade.
        Assert.True(TimeRuns() && TimeRuns());
    }
}
