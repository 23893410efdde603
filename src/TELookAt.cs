/*
 * Turns this object toward lookTarget, either snapping or easing each frame, with optional
 * horizontal and vertical offsets given as fractions of half the camera's field of view.
 * StartEvent arms the per-frame turning in LateUpdate, which runs until duration has elapsed, or
 * indefinitely when duration is zero or less. UpdateTo and the editor hooks apply the rotation
 * directly for seeking and preview. LookRotation builds every target rotation and takes its up
 * vector from the target, the parent or the up field.
 */
using UnityEngine;

/// <summary>
/// Looks at a target, optionally with an offset.
/// </summary>
[ExecuteInEditMode]
public class TELookAt : TimelineEvent
{
	/// <summary>
	/// Speed to rotate at.
	/// </summary>
	public float speed = 8.0f;
	
	/// <summary>
	/// The target to look at.
	/// </summary>
	public Transform lookTarget;
	
	/// <summary>
	/// The up vector
	/// </summary>
	public Vector3 up = Vector3.up;
	
	/// <summary>
	/// Zero or negative means no time limit.
	/// </summary>
	public float duration = 0f;
	
	public bool useTargetUp = false;
	public bool useParentUp = false;
	
	public float horizontalOffset = 0f;
	public float verticalOffset = 0f;
	
	public bool autoStart = true;
	/// <summary>
	/// When true, starting or seeking sets the full look rotation at once instead of easing into
	/// it.
	/// </summary>
	public bool snapAtStart = true;
	
	/// <summary>
	/// Set by StartEvent and cleared by LateUpdate once a positive duration has elapsed; per-frame
	/// turning happens only while it is set.
	/// </summary>
	protected bool _started = false;
	protected Camera _camera;
	protected float _time;
	protected Transform _parentTransform;

	public override void StartEvent (int actionId)
	{
		_started = true;
		_time = 0f;
		_transform = transform;
		_camera = GetComponent<Camera>();
		
		if (snapAtStart)
		{
			_transform.rotation = LookRotation;
		}
	}
	
	public override void EditorStartEvent (int actionId)
	{
		Awake();
	}
	
	protected override void Awake ()
	{
		base.Awake();
		_camera = GetComponent<Camera>();
		_parentTransform = transform.parent;
	}
	
	public override void EditorUpdate (int actionId, float localTime)
	{
		if (localTime < duration || duration <= 0)
		{
			Awake();
			transform.rotation = LookRotation;
		}
	}
	
	public override void UpdateTo (int actionId, float localTime)
	{
		if (snapAtStart)
		{
			TransformCached.rotation = LookRotation;
		}
		
		if (localTime < duration || duration <= 0)
		{
			LookAt();
		}
	}
	
	public override float GetDuration (int actionId)
	{
		return duration;
	}
	
	public override string GetName (int actionid)
	{
		return "LookAt: " + name;
	}

	/// <summary>
	/// Rotates towards the look target.
	/// </summary>
	protected void LookAt ()
	{
		if (lookTarget != null && enabled)
		{
			Quaternion rotation = LookRotation;
			
			// The slerp fraction is speed times frame time, clamped to 1. With speed 8 at 60 fps,
			// each frame covers about 13% of the remaining angle.
			TransformCached.rotation = Quaternion.Slerp(
                TransformCached.rotation, 
				rotation, 
				Mathf.Clamp01(speed * Time.deltaTime)
			);
		}
	}
	

	void LateUpdate () 
	{
		if( _camera && !_camera ) return;
		
		if ( _time < duration || duration <= 0)
		{
			if (_started)
			{
				_time += Time.deltaTime;
				LookAt();
				
				
				
				// Only a positive duration ends the turning; with duration 0 the object keeps
				// tracking every frame.
				if (_time >= duration && duration > 0)
				{
					_started = false;
				}
			}
			
			
		}
	}
	
	public bool IsStarted
	{
		get
		{
			return _started;
		}
	}
	
	protected Vector3 Direction
	{
		get
		{
			Vector3 diff = lookTarget.position - TransformCached.position;
			
			float length = diff.magnitude;
			
			if (horizontalOffset == 0 && verticalOffset == 0)
			{
				return diff;
			}
			
			Vector3 xOffset = Mathf.Sin(_camera.fieldOfView * 0.5f * Mathf.Abs(horizontalOffset)) * Vector3.Cross(_transform.up, diff);
			Vector3 yOffset = Mathf.Sin(_camera.fieldOfView * 0.5f * Mathf.Abs(verticalOffset)) * length * TransformCached.up;
			
			return diff + xOffset + yOffset;
		}
	}

    protected Quaternion LookRotation
    {
        get
        {
            if (!lookTarget)
            {
                return Quaternion.identity;
            }
            
			Vector3 diff = lookTarget.position - TransformCached.position;
			
			// The up vector is chosen in this priority: the target's up, then the parent's up,
			// then the up field. Parent mode needs _parentTransform, which Awake and Reset fill
			// in.
			Vector3 localUp = useTargetUp ? lookTarget.up : useParentUp ? _parentTransform.up : up;
			
			Quaternion lookRotation =  Quaternion.LookRotation( diff, localUp );
			
			// no need to offset , just return look rotation directly
			if (horizontalOffset == 0 && verticalOffset == 0)
			{
				return lookRotation;
			}
			
			// Offsets are applied as extra rotations on top of the look rotation. A field of view
			// of 60 with horizontalOffset 0.5 gives a 15 degree turn about this object's up axis.
			Quaternion xRotationOffset = Quaternion.AngleAxis(CameraCached.fieldOfView * 0.5f * horizontalOffset, TransformCached.up);
			Quaternion yRotationOffset = Quaternion.AngleAxis(CameraCached.fieldOfView * 0.5f * verticalOffset, TransformCached.right);
            return lookRotation * xRotationOffset * yRotationOffset;
		}
	}
	
    protected Camera CameraCached
    {
        get
        {
            // The camera is fetched lazily because LookRotation may run before Awake has set it.
            if (!_camera)
            {
                _camera = GetComponent<Camera>();
            }
            return _camera;
        }
	}
	
	public override void Reset ()
	{
		// Reset may run before Awake, so the parent is filled in here when parent-up mode needs
		// it.
		if (useParentUp && _parentTransform==null) _parentTransform = TransformCached.parent;

		TransformCached.rotation = LookRotation;
	}
}
