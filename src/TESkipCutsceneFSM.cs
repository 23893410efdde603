/*
 * Skips by moving the listed spline followers to one fixed global time and then sending an event
 * to a PlayMaker state machine.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TESkipCutsceneFSM : TEShowSkipCutscene
{
	public PlayMakerFSM fsm;
    public FsmEvent fsmEvent;
    public string cutsceneSubtimelineName;
    public float hideSkippingIn;
    public SplinePathFollower[] pathFollowersToMoveInTime;
    public float globalTimeForPathFollowers;
    
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void SkippingStrategy()
    {
        foreach( SplinePathFollower pathFollower in pathFollowersToMoveInTime ) {
            pathFollower.MoveTo( globalTimeForPathFollowers );
        }
        fsm.SendEvent( fsmEvent.Name );
    }

    public override float GetDuration( int actionId ) {
        // A hideSkippingIn of zero keeps skipping available until the named subtimeline ends,
        // measured from this event's start. For example, an EndTime of 40 and a start of 25 give
        // 15.
        if( hideSkippingIn == 0 ) {
            return Manager<TimelineManager>.Instance.GetSubTimeline( cutsceneSubtimelineName ).EndTime - _startTime;
        } else {
            return hideSkippingIn;
        }
    }
}
