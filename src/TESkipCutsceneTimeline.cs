/*
 * Skips by optionally sending a PlayMaker event and then force-seeking the main timeline, or the
 * named subtimeline, to moveToTime. The forced seek fires the entries it passes over and brings
 * started events up to the new time.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TESkipCutsceneTimeline : TEShowSkipCutscene
{
	public float moveToTime;
    public float globalStartTime;
    public string subtimeline;
    public PlayMakerFSM fsm;
    public FsmEvent addidionalFsmEvent;
    public SplinePathFollower[] pathFollowersToMoveInTime;
    
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void SkippingStrategy()
    {
        if( fsm != null ) {
            fsm.SendEvent( addidionalFsmEvent.Name );
        }
        TimelineManager.Timeline timeline = string.IsNullOrEmpty( subtimeline ) ? Manager<TimelineManager>.Instance.MainTimeline_Ref : Manager<TimelineManager>.Instance.GetSubTimeline( subtimeline );
        timeline.SetTime( moveToTime, true );
    }

    public override float GetDuration( int actionId ) {
        // A nonzero globalStartTime replaces the measured start; for example, a moveToTime of 50
        // and a globalStartTime of 20 give 30.
        if( globalStartTime != 0 ) {
            return moveToTime - globalStartTime;
        } else {
            return moveToTime - _startTime;
        }
    }
    
}
