/*
 * Defines what a timeline can trigger: StartEvent fires once the timeline passes an entry's start,
 * and UpdateTo lets a forced seek bring the event to a local time. GetDuration feeds the
 * timeline's end-time calculation. The editor hooks fall back to the runtime ones, and Reset
 * rewinds the default action to time zero.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Collections.Generic;

public abstract class TimelineEvent : Base
{
    protected float _localTime;

    public abstract void StartEvent( int actionId );
    
    /// <summary>
    /// Timeline.SetTime calls this right before StartEvent with the time already elapsed since the
    /// entry's start.
    /// </summary>
    public void SetLocalTime( float localTime ) {
        _localTime = localTime;
    }
    
    public virtual void EditorStartEvent( int actionId ) {
        StartEvent( actionId );
    }

    public virtual void EditorUpdate( int actionId, float localTime ) {
        UpdateTo( actionId, localTime );
    }

    public virtual void EditorValidate( int actionId, out bool isValid, out string message ) {
        isValid = true;
        message = string.Empty;
    }
    
    public virtual void UpdateTo( int actionId, float localTime ) {
        
    }

    public virtual float GetDuration( int actionId ) {
        return 0;
    }

    #region Editor support
    public virtual int DefaultAction {
        get {
            return 0;
        }
    }
    
    public virtual Dictionary<int, string> Actions {
        get {
            return new Dictionary<int, string>()
            { 
                { 0, "Default Action" }
            };
        }
    }

    public virtual string GetName( int actionid ) {
        return this.name;
    }

    /// <summary>
    /// Sets the default action back to local time 0.
    /// </summary>
    public virtual void Reset() {
        UpdateTo( DefaultAction, 0 );
    }
    #endregion
}
