using System.Collections;
using UnityEngine;

/**
 * This Behaviour routes an object by a SplinePath
 */
public class SplinePathFollower : Base {
    /**Spline path reference*/
    public SplinePath splinePath;
    /**If has to start at Awake*/
    public bool autoStart;
    /**Has to interpolate rotations with the spline?*/
    public bool interpolateRotations = true;
    /** Message to throw when spline routing is complete*/
    public string onEndMessage;
    /** If true, we set the local rotation */
    public bool localRotation;
    /** When the spline ends, if it's an incremental path, we'll restart it */
    public bool incrementalLoop;

    /// <summary>
    /// Callers subscribe to OnEndEvent; the empty default delegate lets it be raised with no
    /// subscribers.
    /// </summary>
    [System.Serializable]
    public delegate void OnEndDelegate();
    public event OnEndDelegate OnEndEvent = delegate() {};

    /** Reference to the spline node we're at*/
    protected SplineNode _currentNode;
    /** Flag to signalize that the coroutine is already running and we don't need to start another one*/
    protected bool _routineRunning;
    /** Flag to "kill" coroutine*/
    protected bool _shouldRun;
    /** Time interval for the current node*/
    protected float _nodeTime;
    /** Offset from initial position necessary for incremental spline loops */
    protected Vector3 _offset;

    /// <summary>
    /// Reset runs only when no routine is running, so a follow started earlier is not snapped back
    /// to the path start.
    /// </summary>
    protected override void Start() {
        base.Start();

        if (!splinePath) splinePath = this.requireComponent<SplinePath>();

        if (!_routineRunning) {
            Reset();

            if (autoStart) {
                FollowSpline();
            }
        }
    }

    protected IEnumerator UpdateRoutine() {
        _routineRunning = true;
        while (_shouldRun) {
            _nodeTime += Time.deltaTime;

            // At most one node boundary is crossed per frame, so a long frame carries the leftover
            // time into the next node.
            if (_nodeTime > _currentNode.Duration && _currentNode.HasNext) {
                _nodeTime -= _currentNode.Duration;
                _currentNode = _currentNode.Next;
            }

            //Spline end
            if (!_currentNode.HasNext) {
                // An incremental loop jumps back to the first node and keeps the current offset
                // from it, so each lap continues from where the last one ended.
                if (incrementalLoop) {
                    _currentNode = splinePath.FirstNode;
                    _offset = _transform.position - _currentNode.Position;
                    OnEndEvent();
                } else {
                    // Snaps exactly onto the final node before stopping, so the end position does
                    // not depend on frame timing.
                    TransformCached.position = _currentNode.Position;
                    _shouldRun = false;
                    // Cleared before the end message, so a FollowSpline called from it starts a
                    // new routine.
                    _routineRunning = false;
                    RaiseEndMessage();
                    yield break;
                }
            }

            _transform.position = _currentNode.GetPosition(_nodeTime, false) + _offset;

            if (interpolateRotations) {
                if (localRotation) {
                    _transform.localRotation = _currentNode.GetRotation(_nodeTime, false);
                } else {
                    _transform.rotation = _currentNode.GetRotation(_nodeTime, false);
                }
            }

            yield return null;
        }
        // Reached when _shouldRun was cleared from outside, so a later FollowSpline starts a new
        // routine.
        _routineRunning = false;
    }

    public void Reset() {
        _currentNode = splinePath.FirstNode;
        // A path without a first node leaves the transform where it is, but offset and time are
        // still cleared.
        if (_currentNode) {
            _transform.position = _currentNode.Position;
            if (interpolateRotations) {
                if (localRotation) {
                    _transform.localRotation = _currentNode.GetRotation(0, false);
                } else {
                    _transform.rotation = _currentNode.GetRotation(0, false);
                }
            }
        }
        _offset = Vector3.zero;
        _nodeTime = 0;
    }

    /// <summary>
    /// Stops the current follow and moves to the new path's start; FollowSpline must be called
    /// again to move.
    /// </summary>
    public void SetSplinePath(SplinePath splinePath)
    {
        this.splinePath = splinePath;
        _shouldRun = false;
        Reset();
    }

    public void FollowSpline() {
        // A path whose first node has no successor never starts the routine.
        if (_currentNode.HasNext) {
            _shouldRun = true;
            if (!_routineRunning) 
                StartCoroutine(UpdateRoutine());
        }
    }

    public void StopFollowing() {
        _shouldRun = false;
    }
    
    /// <summary>
    /// Looks ahead from the current position by time seconds along the path.
    /// </summary>
    public Vector3 GetPositionAhead(float time) {
        return _currentNode.GetPositionAhead(_nodeTime + time);
    }

    public Quaternion GetRotationAhead(float time) {
        return _currentNode.GetRotationAhead(_nodeTime + time);
    }


    public bool IsRunning {
        get { return _routineRunning; }
        set { _routineRunning = value; }
    }

    /// <summary>
    /// Jumps to a global time; rotation is always set in world space here, even when localRotation
    /// is set.
    /// </summary>
    public void MoveTo(float globalTime) {
        _currentNode = splinePath.GetNodeAtTime(globalTime);
        _nodeTime = globalTime - _currentNode.TimeAtPath();
        TransformCached.position = splinePath.GetPosition(globalTime);

        if (interpolateRotations) {
            _transform.rotation = splinePath.GetRotation(globalTime);
        }
    }

    /// <summary>
    /// The message is optional, but OnEndEvent is always raised.
    /// </summary>
    public void RaiseEndMessage() {
        if (!string.IsNullOrEmpty(onEndMessage))
            SendMessage(onEndMessage, SendMessageOptions.DontRequireReceiver);
        OnEndEvent();
    }
}
