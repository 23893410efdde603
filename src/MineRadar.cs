/*
 * Trigger sensor for a seeking mine; it sits on a child object and moves its parent. On entry it
 * opens the animation, stores the collider as the target and tests line of sight. Once sight is
 * clear and isSeeking is on, it disables the parent's BasicMotor, and Update steers the parent
 * toward the target's AimAhead intercept point at up to maxSpeed. Leaving the trigger, or a
 * restored checkpoint, closes it and stops the chase.
 */
using UnityEngine;

public class MineRadar : MonoBehaviour {
	public LayerMask occlusionMask;
	public Animator animator;
	public float acceleration;
	public float maxSpeed;
	
	public bool	isSeeking = true;

	protected bool				_active;
	protected AimAhead			_aimAhead;
	protected Transform			_transform;
	protected Vector3 			_velocity;
	protected Transform			_targetTransform;


	private void Awake(){
		// Position, facing and the sight line all use the parent, not this sensor.
		_transform = transform.parent;

		NotificationManager.Instance.AddListener( OnCheckpoint,
											  NotificationType.OnCheckpointRestored );
	}

	private void OnCheckpoint( Notification note ){
		OnTriggerExit();
	}

	private void OnDestroy(){
		if( NotificationManager.HasInstance ){
			NotificationManager.Instance.RemoveListener( OnCheckpoint );
		}
	}

	
	private void Update(){
		if( _active && isSeeking && _targetTransform ){
			if( _aimAhead == null ){
				return;
			}

			//check if targeted object passed by, 
			//if so don't do shit deal! :D
			float dot = Vector3.Dot( _transform.position - _targetTransform.position, _targetTransform.forward );
			// The dot product is negative once the mine is behind the target's facing; the mine
			// then stops steering and stays in place.
			if( dot < 0f ){
				return;
			}
			
			// The intercept uses maxSpeed as the projectile speed.
			Vector3 position	= _transform.position;
			//get target position
			Vector3 target 		= _aimAhead.Intercept( position, maxSpeed );

			Vector3 direction	= ( target - position ).normalized;
			_velocity			= _velocity + direction * acceleration * Time.deltaTime;

			// The heading is taken before the clamp, which only rescales the length, so facing
			// matches travel.
			Vector3 desiredHeading	= _velocity.normalized;
			
			if( _velocity.sqrMagnitude > maxSpeed * maxSpeed ){
				_velocity = desiredHeading * maxSpeed;
			}

			_transform.forward		= desiredHeading;
			_transform.position		= _transform.position + _velocity * Time.deltaTime;
		}
	}

	void OnTriggerEnter( Collider other ) {
		animator.SetBool( "opened", true );
		// Any entering collider replaces the previous target. Without an AimAhead, Update does
		// nothing.
		_targetTransform	= other.transform;
		_aimAhead			= other.GetComponent<AimAhead>();
		_active				= OcclusionCheck();
		if( _active && isSeeking ){
			BasicMotor motor = gameObject.transform.parent.GetComponent<BasicMotor>();
			if( motor != null ){
				motor.enabled = false;
			}
		}
	}

	void OnTriggerStay() {
        // Line of sight is retested each physics step until it clears; the parent's BasicMotor is
        // then switched off as on entry.
        if( !_active && isSeeking ){
			_active = OcclusionCheck();
			BasicMotor motor = _transform.GetComponent<BasicMotor>();
			if( _active && motor != null ){
				motor.enabled = false;
			}
		}
    }

	/// <summary>
	/// Target references are kept and only _active is cleared. If the collider is still inside, as
	/// after a checkpoint, OnTriggerStay can reactivate the chase.
	/// </summary>
	void OnTriggerExit() {
		animator.SetBool( "opened", false );
		_active = false;
    }

	protected bool OcclusionCheck(){
		// Sight is clear when no collider on occlusionMask lies between the parent and the target.
		return !Physics.Linecast( _transform.position, _targetTransform.position, occlusionMask );
	}
}
