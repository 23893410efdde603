/*
 * Skips by setting a named subtimeline's clock to moveToTime. It then moves the spline follower on
 * the Player-tagged object's parent, plus any listed followers, to that same time.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TESkipCutsceneSubtimeline : TEShowSkipCutscene
{
    public float moveToTime;
    public string subtimelineName;
    public SplinePathFollower[] pathFollowersToMoveInTime;
    
    private SplinePathFollower _splinePathFollower;
    private TimelineManager.Timeline _subtimeline;

    protected override void Awake() {
        base.Awake();
        _subtimeline = Manager<TimelineManager>.Instance.GetSubTimeline( subtimelineName );
        _splinePathFollower = GameObject.FindGameObjectWithTag( "Player" ).transform.parent.GetComponent<SplinePathFollower>();
    }

    /// <summary>
    /// Measures the start on the subtimeline's clock instead of the main one.
    /// </summary>
    protected override float GetStartTime() {
        if( _subtimeline == null ) {
            _subtimeline = Manager<TimelineManager>.Instance.GetSubTimeline( subtimelineName );
        }
        _startTime = _subtimeline.CurrentTime;
        return _startTime;
    }

    protected override void SkippingStrategy()
    {
        // Assigning CurrentTime only moves the clock; unlike SetTime, it fires nothing by itself.
        _subtimeline.CurrentTime = moveToTime;
        _splinePathFollower.MoveTo( _subtimeline.CurrentTime );
        foreach( SplinePathFollower pathFollower in pathFollowersToMoveInTime ) {
            pathFollower.MoveTo( _subtimeline.CurrentTime );
        }
    }

    public override float GetDuration(int actionId)
    {
        // Skipping lasts until the jump target; for example, a start of 12 and a moveToTime of 30
        // give 18 seconds.
        return moveToTime - _startTime;
    }
    
}
