/*
 * Shows a skip-cutscene overlay during a timeline event and runs a subclass's skipping step when
 * the player asks for it. StartEvent finds the tagged panel, hides and disarms the skip button,
 * and arms the enabling button. Pressing the enabling button fades the skip button in and arms it
 * only after the fade. Pressing the skip button fades it out and runs SkipCutsceneCoroutine.
 * Unless a subclass turns automatic finishing off, EventFinishedCoroutine is scheduled two seconds
 * before GetDuration ends; if the cutscene was not skipped, it unhooks both buttons and hides the
 * skip button.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections;

public abstract class TEShowSkipCutscene : TimelineEvent
{
    /// <summary>
    /// Seconds taken off GetDuration so the button is withdrawn before the cutscene ends; for
    /// example, a duration of 10 schedules the finish after 8 seconds.
    /// </summary>
    private const float hideSkippingBeforeCutsceneEndsTime = 2;
    private const string SKIP_CUTSCENE_PANEL = "SkipCutscenePanel";

    private float _skipButtontweenTime = 0.5f;

    public TEShowDialogue tEshowDialogue;
    private GameObject _skipCutsceneGUI;
    private SkipCutsceneButton _skipCutsceneButton;
    private UISprite _skipCutsceneButtonSprite;
    private EnableSkippingButton _enableSkippingButton;
    private BoxCollider _skipCutsceneButtonCollider;
    private BoxCollider _enableSkippingButtonCollider;
    private SkipCutscenePanel _skipCutscenePanel;
    private bool _endProceeding;
    private bool _skipCutsceneButtonEnabled;
    private bool _cutsceneSkipped;
    private UIWidgetColorWrapper _skipButtonWidgetColorWrapper;
    protected float _startTime;
    /// <summary>
    /// Subclasses clear this flag to schedule the finish themselves through StartDelayedFinish.
    /// </summary>
    protected bool _finishAutomatically = true;

    protected override void Awake()
    {
        base.Awake();
    }
    
    protected abstract void SkippingStrategy();

    /// <summary>
    /// The panel fades out and the dialogue stops, and the skipping step runs only after a full
    /// tweenTime has passed. The panel then fades back in over another tweenTime.
    /// </summary>
    protected IEnumerator SkipCutsceneCoroutine( SkipCutsceneButton button ) {
        _endProceeding = true;
        _skipCutscenePanel.FadeOut();
        tEshowDialogue.Stop();
        yield return new WaitForSeconds( _skipCutscenePanel.tweenTime );
        
        SkippingStrategy();
        
        _skipCutscenePanel.FadeIn();
        yield return new WaitForSeconds( _skipCutscenePanel.tweenTime );
    }

    private void HandleEnablingButtonPressed( EnableSkippingButton enableSkippingButton ) {
        _enableSkippingButtonCollider.enabled = false;
        _enableSkippingButton.PressedEvent -= HandleEnablingButtonPressed;
        _enableSkippingButton.enabled = false;
        _skipCutsceneButtonEnabled = true;
        _skipCutsceneButton.enabled = true;
        _skipCutsceneButtonSprite.enabled = true;
        // The tween runs time-scale independent, so it still animates if time is scaled down. The
        // skip handler and its collider are enabled only in OnComplete, so the button cannot be
        // pressed while it is still fading in.
        HOTween.To( _skipButtonWidgetColorWrapper, _skipButtontweenTime, new TweenParms().Prop("color", new Color( 1, 1, 1, 1 ) ).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(() =>
            {
                _skipCutsceneButton.PressedEvent += HandleSkipButtonPressedEvent;
                _skipCutsceneButtonCollider.enabled = true;
            }));
    }
    
    private void HandleSkipButtonPressedEvent( SkipCutsceneButton button )
    {
        _skipCutsceneButtonCollider.enabled = false;
        // Disabling the collider and unsubscribing before anything else keeps a second press from
        // starting the skip twice.
        button.PressedEvent -= HandleSkipButtonPressedEvent;
        _cutsceneSkipped = true;
        HOTween.To( _skipButtonWidgetColorWrapper, _skipButtontweenTime, new TweenParms().Prop("color", new Color( 1, 1, 1, 0 ) ).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(() =>
            {
                _skipCutsceneButton.enabled = false;
                _skipCutsceneButtonSprite.enabled = false;
            }));
        StartCoroutine( SkipCutsceneCoroutine( button ) );
    }

    protected IEnumerator EventFinishedCoroutine( float finishAfter ) {
        yield return new WaitForSeconds( finishAfter );
        // After a skip, the skip handler has already faded and disabled the button, so nothing
        // more is done here.
        if( !_cutsceneSkipped ) {
            _skipCutsceneButton.PressedEvent -= HandleSkipButtonPressedEvent;
            _enableSkippingButton.PressedEvent -= HandleEnablingButtonPressed;
            if( _skipCutsceneButtonEnabled ) {
                HOTween.To( _skipButtonWidgetColorWrapper, _skipButtontweenTime, new TweenParms().Prop("color", new Color( 1, 1, 1, 0 ) ).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(() =>
                    {
                        _skipCutsceneButton.enabled = false;
                    }));
            }
            // The sprite is hidden one second later, after the 0.5 second fade has finished.
            yield return new WaitForSeconds( 1 );
            _skipCutsceneButtonSprite.enabled = false;
        }
    }

    protected virtual float GetStartTime() {
        return Manager<TimelineManager>.Instance.CurrentTime;
    }

    public override void StartEvent( int actionId ) {
        _cutsceneSkipped = false;
        _endProceeding = false;
        _skipCutsceneButtonEnabled = false;
        _startTime = GetStartTime();

        // The GUI root is the first child of the object tagged SkipCutscenePanel. If no object
        // carries that tag, the .transform access throws.
        _skipCutsceneGUI = GameObject.FindGameObjectWithTag( SKIP_CUTSCENE_PANEL ).transform.GetChild(0).gameObject;
        _skipCutsceneGUI.SetActive( true );
        _skipCutscenePanel = _skipCutsceneGUI.GetComponentInChildren<SkipCutscenePanel>();
        _skipCutsceneButton = _skipCutsceneGUI.GetComponentInChildren<SkipCutsceneButton>();
        _skipCutsceneButton.enabled = false;
        _skipCutsceneButtonSprite = _skipCutsceneButton.GetComponentInChildren<UISprite>();
        _skipCutsceneButtonSprite.enabled = false;
        _skipCutsceneButtonCollider = _skipCutsceneButton.gameObject.GetComponent<BoxCollider>();
        _skipCutsceneButtonCollider.enabled = false;
        _skipButtonWidgetColorWrapper = _skipCutsceneButton.GetComponent<UIWidgetColorWrapper>();
        // Alpha starts at zero so the fade-in in HandleEnablingButtonPressed has something to
        // animate from.
        _skipButtonWidgetColorWrapper.color = new Color( 1, 1, 1, 0 );
        
        _enableSkippingButton = _skipCutsceneGUI.GetComponentInChildren<EnableSkippingButton>();
        _enableSkippingButton.enabled = true;
        _enableSkippingButton.PressedEvent += HandleEnablingButtonPressed;
        _enableSkippingButtonCollider = _enableSkippingButton.gameObject.GetComponent<BoxCollider>();
        _enableSkippingButtonCollider.enabled = true;

        if( _finishAutomatically ) {
            StartDelayedFinish( GetDuration( 0 ) - hideSkippingBeforeCutsceneEndsTime );
        }
    }

    protected void StartDelayedFinish( float finishAfter ) {
        StartCoroutine( EventFinishedCoroutine( finishAfter ) );
    }
    
    /// <summary>
    /// A scrub or forced seek unhooks both button handlers and, once the GUI has been found, clears
    /// the skip flags so the next StartEvent begins clean.
    /// </summary>
    public override void UpdateTo( int actionId, float localTime ) {
        if( _skipCutsceneButton != null ) {
            _skipCutsceneButton.PressedEvent -= HandleSkipButtonPressedEvent;
        }
        if( _enableSkippingButton != null ) {
            _enableSkippingButton.PressedEvent -= HandleEnablingButtonPressed;
        }
        if( _skipCutsceneGUI != null ) {
            _cutsceneSkipped = false;
            _endProceeding = false;
        }
    }

    public override void EditorStartEvent( int actionId ) { 
        
    }
}
