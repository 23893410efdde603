/*
 * Runs a main timeline of event entries plus named subtimelines, advancing the main one every
 * frame unless paused. Each Timeline keeps its entries sorted by start time and remembers the last
 * fired index, so advancing fires each passed entry once, in order. Start sorts, resets every
 * event, may jump to a debug start time, and registers for checkpoints. Save stores only the main
 * clock, and Restore resets events and force-seeks back to that time.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(GuidComponent))]
public class TimelineManager : Manager<TimelineManager>, ISavable
{
    [Serializable]
    public class TimelineConf
    {
        public TimelineEvent timelineEvent;
        public float startTime;
        public int actionId;
        public bool hasCondition;
        public string choiceCondition;
        public int lane;

        public TimelineConf() {
        }

        public TimelineConf( TimelineEvent timelneEvent, float startTime, int actionId, int lane ) {
            this.timelineEvent = timelneEvent;
            this.startTime = startTime;
            this.actionId = actionId;
            this.lane = lane;
        }
        
        /// <summary>
        /// An entry without a condition always passes; otherwise the named choice must have been
        /// taken in the game state.
        /// </summary>
        public bool TestCondition() {
            GameStateManager gm = PersistentManager<GameStateManager>.Instance;
            return !hasCondition || gm.IsChoiceTaken( choiceCondition );
        }
    }
    
    [Serializable]
    public class Timeline
	{
	    public string name;
	    public List<TimelineConf> confs;
	    
	    /// <summary>
	    /// Index of the last entry whose start has passed, or -1 before the first; later entries
	    /// are still pending.
	    /// </summary>
	    protected int _lastFired;
	    protected float _maxTime;
	    protected float _time;
	    protected bool _running;

        public Timeline() {
            _lastFired = -1;
            _running = true;
        }
        
        public Timeline( List<TimelineConf> confs, string name, float time ) { 
            _lastFired = -1;
            this.confs = confs;
            this.name = name;
            _time = time;
            _running = true;
        }
	    
	    public void Add( TimelineConf conf ) {
	        confs.Add( conf );
	    }
	    
	    public void Remove( TimelineConf conf ) {
	        confs.Remove( conf );
	    }
	    
	    /// <summary>
	    /// SetTime relies on this ascending order to stop scanning at the first entry that has not
	    /// started.
	    /// </summary>
	    public void Sort() {
	        if( confs != null && confs.Count > 0 ) {
	            confs.Sort( (TimelineConf x, TimelineConf y) => x.startTime.CompareTo( y.startTime ) );
            }
            CalucalteEndTime();
	    }

        public void CalucalteEndTime() {
            // End time is the latest start plus duration; for example, entries at 5 lasting 3 and
            // at 6 lasting 1 give 8. An entry without an event throws here.
            _maxTime = 0;
            foreach( TimelineConf conf in confs ) {
                _maxTime = Mathf.Max( conf.startTime + conf.timelineEvent.GetDuration( conf.actionId ), _maxTime );
            }
        }

        public float EndTime {
            get {
                return _maxTime;
            }
        }
	    
	    /// <summary>
	    /// Going backwards rewinds _lastFired to the last entry before the new time without refiring
	    /// anything, so an entry at that time fires again; going forward fires every skipped entry
	    /// in order.
	    /// </summary>
	    public void SetTime( float time, bool force = false ) {
	        if( confs == null || confs.Count < 1 ) {
	            return;
	        }
	        
	        if( _time > time ) {
	            _lastFired = -1;
	            for( int i = 0; i < confs.Count; i++ ) {
	                if( confs[ i ].startTime < time ) {
	                    _lastFired = i;
	                } else {
	                    break;
	                }
	            }
	        }
	        
	        _time = time;
	        for( int i = _lastFired + 1; i < confs.Count; i++ ) {
                // Because the comparison is strict, an entry fires only once time is past its
                // start; SetTime(5) leaves an entry at 5 pending.
                if( confs[ i ].startTime < time ) {
                    TimelineEvent te = confs[ i ].timelineEvent;
                    bool isEventActive = te.enabled && confs[ i ].TestCondition();
                    if( isEventActive ) {
                        te.SetLocalTime( time - confs[ i ].startTime );
                        te.StartEvent( confs[ i ].actionId );
                    }
                    // Disabled or condition-failing entries are still marked as fired, so they are
                    // never retried.
                    _lastFired = i;
                } else {
                    break;
                }
	        }
	        
	        // A forced seek calls UpdateTo on every passed active entry, including ones fired
	        // earlier, so each reaches its state at the new time.
	        if( force ) {
	            foreach( TimelineConf conf in confs ) {
	                if( conf.startTime < time ) {
	                    bool isEventActive = conf.timelineEvent.enabled && conf.TestCondition();
	                    if( isEventActive ) {
	                        conf.timelineEvent.UpdateTo( conf.actionId, time - conf.startTime );
	                    }
	                }
	            }
	        }
	    }
	    /// <summary>
	    /// Normal playback reuses SetTime, so advancing and seeking share one firing path.
	    /// </summary>
	    public void Update( float deltaTime, bool force = false ) {
	        _time += deltaTime;
	        SetTime( _time, force);
	    }
        
        public bool Running {
            get {
                return _running;
            }
            set {
                _running = value;
            }
        }

        public float CurrentTime {
            get {
                return _time;
            }
            set {
                _time = value;
            }
        }
	}

	public bool forceStartTime; // For debugging
	public float startTime; // For debugging
    public List<TimelineConf> timelineConf;
    public List<Timeline> subTimelines;

    public Timeline MainTimeline {
		// Returns a fresh Timeline over the same entry list at the current main time, with nothing
		// marked fired. MainTimeline_Ref is the shared instance that Update advances.
		get { return new Timeline( timelineConf, "Main", MainTimeline_Ref.CurrentTime ); }
    }

    public Timeline MainTimeline_Ref {
    	get {
    		if( _mainTimeline == null ) {
                _mainTimeline = new Timeline( timelineConf, "Main", 0 );
            }
            return _mainTimeline;
    	}
    }

    private Timeline _mainTimeline;
    
    public float CurrentTime {
    	// Throws until _mainTimeline has been created by MainTimeline_Ref, CalculateEndTimes or
    	// Start.
    	get { return _mainTimeline.CurrentTime; }
    }

    private bool _paused;
    private GuidComponent _guid;

    public Timeline GetSubTimeline( string name ) {
        foreach( Timeline t in subTimelines ) {
            if( t.name == name ) {
                return t;
            }
        }

        return null;
    }

    private void Update() {
        if( !_paused ) {
            _mainTimeline.Update( Time.deltaTime );
        }
    } 

    public void Pause() {
        _paused = true;
    }
    
    public void Resume() {
        _paused = false;
    }
    
    public void CalculateEndTimes() {
        if( _mainTimeline == null ) {
            // MainTimeline creates the shared instance through MainTimeline_Ref and then returns a
            // copy. The copy replaces that instance here, at time 0.
            _mainTimeline = MainTimeline;
        }

        _mainTimeline.CalucalteEndTime();
        foreach( Timeline timeline in subTimelines ) {
            timeline.CalucalteEndTime();
        }
    }

    public void Reset( Timeline timeline ) {
        if( timeline.confs != null ) {
            foreach( TimelineConf conf in timeline.confs ) {
                if( conf.timelineEvent != null ) {
                    conf.timelineEvent.Reset();
                }
            }
        }
    }

    #region ISavable implementation

    public void Save( ISaveManager context ) {
        context.SetValue( _guid.Id, _mainTimeline.CurrentTime );
    }

    public void Restore( ISaveManager context ) {
        // Events are reset before the forced seek. The seek then fires entries past the remembered
        // index and brings every passed event to the saved time.
        Reset( _mainTimeline );
        float savedTime = (float)context.GetValue( _guid.Id );
        _mainTimeline.SetTime( savedTime, true );  
    }

    public string Guid() {
        return _guid.Id;
    }

    #endregion

    private void Start() {
        if( _mainTimeline == null ) {
            _mainTimeline = MainTimeline_Ref;
        }
        // Sorting must come first because SetTime stops at the first entry that has not started.
        Sort();
        Reset( _mainTimeline );
        foreach( Timeline subTimeline in subTimelines ) {
            Reset( subTimeline );
        }
        if( !_paused && forceStartTime ) {
            _mainTimeline.SetTime( startTime, true );
        }
        // Save, Restore and Guid all read _guid, which is assigned only here, before registering
        // with the checkpoint manager.
        _guid = GetComponent<GuidComponent>();
        PersistentManager<CheckpointManager>.Instance.Register( this );
    }

    public void Sort() {
        if( timelineConf != null && timelineConf.Count > 0 ) {
            // Sorts the list in place, and _mainTimeline holds this same list, so it sees the new
            // order. Its end time is not recalculated here, unlike the subtimelines' end times
            // through Timeline.Sort.
            timelineConf.Sort( (TimelineConf x, TimelineConf y) => x.startTime.CompareTo( y.startTime ) );
        }
        foreach( Timeline subTimeline in subTimelines ) {
            subTimeline.Sort();
        }
    }
}
