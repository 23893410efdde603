/*
 * Starts or stops a tractor-beam effect as a two-action timeline event. START plays every child
 * particle system, parents this object to the target at its origin, and loops the first sound. The
 * target is the assigned object, or the Player-tagged object when none is assigned. STOP halts the
 * particles and the sound but keeps the new parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class TETractorBeam : TimelineEvent
{
    public enum Action
    {
        START,
        STOP
    }

    public GameObject _target;
    private ParticleSystem[] _psystems;
    private Transform _targetTransform;
    private SoundPlayer _soundPlayer;

    protected override void Awake()
    {
        base.Awake();
        _psystems = GetComponentsInChildren<ParticleSystem>();
        if( _target == null ) {
            _targetTransform = GameObject.FindGameObjectWithTag( "Player" ).transform;
        } else {
            _targetTransform = _target.transform;
        }
        _soundPlayer = GetComponent<SoundPlayer>();
    }

    public override void StartEvent( int actionId ) {
        // Any action id other than START's 0 is handled as STOP.
        if (actionId == (int)Action.START) {
	        foreach (ParticleSystem ps in _psystems) {
	            ps.Play();
	        }
	        TransformCached.parent = _targetTransform;
	        TransformCached.localPosition = Vector3.zero;
	        _soundPlayer.PlayLoop( _soundPlayer.sounds[ 0 ] );
        } else {
        	foreach (ParticleSystem ps in _psystems) {
	            ps.Stop();
	        }
	        TransformCached.localPosition = Vector3.zero;
	        _soundPlayer.Stop();
        }
    }

    public override void EditorStartEvent(int actionId) {
                
    }

    /// <summary>
    /// Each access builds a new dictionary that maps action ids to editor labels.
    /// </summary>
    public override Dictionary<int, string> Actions {
        get {
            return new Dictionary<int, string>()
            { 
                    { (int)Action.START, "Start" },
                    { (int)Action.STOP, "Stop" }
            };
        }
    }
}
