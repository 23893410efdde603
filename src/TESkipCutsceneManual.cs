/*
 * Never finishes on its own: an outside caller must use the parameterless StartDelayedFinish,
 * which withdraws skipping at once. Skipping sends a single PlayMaker event.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TESkipCutsceneManual : TEShowSkipCutscene
{
    public PlayMakerFSM fsm;
    public FsmEvent fsmEvent;

    protected override void Awake() {
        base.Awake();
        _finishAutomatically = false;
    }

    protected override void SkippingStrategy()
    {
        fsm.SendEvent( fsmEvent.Name );
    }

    public override float GetDuration(int actionId) {
        return 0;
    }

    public void StartDelayedFinish() {
        StartDelayedFinish( 0 );
    }
}
