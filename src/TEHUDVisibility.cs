using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class TEHUDVisibility : TimelineEvent
{
    public UIPanel hudPanel;
    public List<GameObject> hudContainers;
    public GameObject buttonContainer;
    public List<Animation> fadeInAnimations;
    public UISprite darkScreenSprite;
    public ButtonsSteerSwitch mobileSteerSwitch;
    public ButtonsSteerSwitch standaloneSteerSwitch;
    private ButtonsSteerSwitch _buttonsSteerSwitch;

    private bool _buttonsActive = true;
    private bool _pauseAllowed = true;

    public enum Action
    {
        FADE_IN_ALL,
        DISABLE_ALL,
        FADE_OUT_BUTTONS,
        FADE_IN_BUTTONS,
        ENABLE_ALL,
        BLACK_SCREEN,
        FADE_FROM_BLACK
    }

    public void StartEvent(Action action)
    {
        StartEvent((int) action);
    }

    public override void StartEvent(int actionId)
    {
        switch (actionId)
        {
            case (int) Action.FADE_IN_ALL: // Fade in
                FadeInAll();
                break;

            case (int) Action.DISABLE_ALL: // Disable all
                DisableAll();
                break;

            case (int) Action.FADE_OUT_BUTTONS: // Fade out buttons
                FadeOutButtons();
                break;

            case (int) Action.FADE_IN_BUTTONS: // Fade in buttons
                FadeInButtons();
                break;

            case (int) Action.ENABLE_ALL: // Enable all
                EnableAll();
                break;

            case (int) Action.BLACK_SCREEN: // Enable black screen
                EnableBlackScreen();
                break;

            case (int) Action.FADE_FROM_BLACK: // Black screen off
                FadeFromBlack();
                break;
        }
    }

    public bool PauseAllowed
    {
        get { return _pauseAllowed; }
    }

    public bool ButtonsActive
    {
        get { return _buttonsActive; }
    }

    protected override void Awake()
    {
        base.Awake();

        NotificationManager.Instance.AddListener(OnCheckpoint, NotificationType.OnCheckpointRestored);
    }

    private void Start()
    {
#if UNITY_ANDROID || UNITY_IOS
        _buttonsSteerSwitch = mobileSteerSwitch;
#else
        _buttonsSteerSwitch = standaloneSteerSwitch;
#endif
    }

    private void OnDestroy()
    {
        if (NotificationManager.HasInstance)
        {
            NotificationManager.Instance.RemoveListener(OnCheckpoint);
        }
    }

    private void OnCheckpoint(Notification note)
    {
        EnableAll();
    }

    #region implemented abstract members of TimelineEvent

    public override void EditorStartEvent(int actionId)
    {
    }

    public override void UpdateTo(int actionId, float localTime)
    {
    }

    public override System.Collections.Generic.Dictionary<int, string> Actions
    {
        get
        {
            var actions = new System.Collections.Generic.Dictionary<int, string>();

            actions[(int) Action.FADE_IN_ALL] = "HUD: Fade in";
            actions[(int) Action.DISABLE_ALL] = "HUD: Disable";
            actions[(int) Action.FADE_OUT_BUTTONS] = "Buttons: Fade out";
            actions[(int) Action.FADE_IN_BUTTONS] = "Buttons: Fade in";
            actions[(int) Action.ENABLE_ALL] = "HUD: Enable";
            actions[(int) Action.BLACK_SCREEN] = "Enable black screen";
            actions[(int) Action.FADE_FROM_BLACK] = "Fade from black";
            return actions;
        }
    }

    #endregion

    #region implemented abstract members of TimelineEvent

    public override float GetDuration(int actionId)
    {
        return 0f;
    }

    #endregion

    #region implemented abstract members of TimelineEvent

    public override string GetName(int actionid)
    {
        return Actions[actionid];
    }

    #endregion

    #region Gauge Control

    public void FadeInAll()
    {
        _pauseAllowed = false;
        StartCoroutine(AllowPauseCoroutine());

        hudPanel.widgetsAreStatic = false;
        if (hudContainers != null)
        {
            foreach (GameObject hudContainer in hudContainers)
            {
                hudContainer.SetActive(true);
            }
        }

        buttonContainer.SetActive(true);
        if (fadeInAnimations != null)
        {
            foreach (Animation anim in fadeInAnimations)
            {
                anim.Play();
            }
        }
        _buttonsActive = true;

        _buttonsSteerSwitch.CheckUpdateAlignment();
    }

    public void DisableAll()
    {
        Disable(true);
    }

    public void Disable(bool withButtons)
    {
        if (hudContainers != null)
        {
            foreach (GameObject hudContainer in hudContainers)
            {
                hudContainer.SetActive(false);
            }
        }

        if (withButtons)
        {
            buttonContainer.SetActive(false);
            _buttonsActive = false;
        }
    }

    public void EnableAll()
    {
        Enable(true);
    }

    public void Enable(bool withButtons)
    {
        if (hudContainers != null)
        {
            foreach (GameObject hudContainer in hudContainers)
            {
                hudContainer.SetActive(true);
            }
        }

        if (withButtons)
        {
            buttonContainer.SetActive(true);
            FadeInButtons();
        }
    }

    public void FadeOutButtons()
    {
        var wasStatic = hudPanel.widgetsAreStatic;
        hudPanel.widgetsAreStatic = false;

        foreach (var wb in buttonContainer.GetComponentsInChildren<WeaponButton>())
        {
            Manager<InputMapper>.Instance.FreezeSlot(wb.weaponSlot, true);
            wb.enabled = false;
        }
        var scw = buttonContainer.GetComponentInChildren<UISpriteColorWrapper>();
        if (scw)
        {
            scw.enabled = true;
            HOTween.To(scw, 0.5f, new TweenParms()
                .Prop("color", new Color(1f, 1f, 1f, 0f))
                .OnComplete(() =>
                {
                    if (wasStatic) { hudPanel.widgetsAreStatic = true; }
                    scw.enabled = false;
                }));
        }
        _buttonsActive = false;
    }

    public void FadeInButtons()
    {
        var wasStatic = hudPanel.widgetsAreStatic;
        hudPanel.widgetsAreStatic = false;
        
        var scw = buttonContainer.GetComponentInChildren<UISpriteColorWrapper>();
        if (scw && buttonContainer.activeInHierarchy)
        {
            scw.enabled = true;
            HOTween.To(scw, 0.5f, new TweenParms()
				.Prop("color", new Color(1f, 1f, 1f, 1f))
				.OnComplete(() => 
				{
					if(wasStatic) { hudPanel.widgetsAreStatic = true; }
                foreach (var wb in buttonContainer.GetComponentsInChildren<WeaponButton>())
                {
										Manager<InputMapper>.Instance.FreezeSlot(wb.weaponSlot, false);
                    wb.enabled = true;
                }
                    scw.enabled = false;
				}));
        }
        _buttonsActive = true;
        _buttonsSteerSwitch.CheckUpdateAlignment();
    }

    public void EnableBlackScreen()
    {
        DisableAll();
        darkScreenSprite.alpha = 1f;
        darkScreenSprite.gameObject.SetActive(true);
    }

    public void FadeFromBlack()
    {
        HOTween.To(darkScreenSprite, 5f, new TweenParms()
            .Prop("alpha", 0F)
            .Ease(EaseType.EaseInOutSine)
            .OnComplete(() =>
            {
                darkScreenSprite.gameObject.SetActive(false);
                FadeInAll();
            }));
    }


    private IEnumerator AllowPauseCoroutine()
    {
        yield return new WaitForSecondsRealtime(3.01f);

        _pauseAllowed = true;
    }

    #endregion
}
