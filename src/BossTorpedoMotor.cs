/*
 * Steers a homing torpedo toward a snapshot of the player's position, working in the local space
 * of the SceneWagon-tagged object so it moves with that scene. Awake caches transforms, and Start
 * reparents it and launches it forward with a slight random spread. Update accelerates toward the
 * target and clamps the speed. It returns the object to the pool after lifeTime, or once it falls
 * 70 units behind the target on local z. The target is refreshed every targetingDelay seconds.
 */
using UnityEngine;

public class BossTorpedoMotor : MonoBehaviour {
	public float					disengageSpeed;
	public float 					maxSpeed;
	public float 					maxAccel;

	public float 					lifeTime;

	public float 					targetingDelay;

	public bool						destroyZTest = true;

	protected Transform				_wagonTransform;
	protected Transform				_sceneWagonTransform;
	protected Vector3				_target;
	protected Vector3 				_velocity;

	protected Transform				_transform;
	protected float					_maxSpeedSqr;
	protected float					_elapsed;

	protected AimAhead				_playerAimAhead;

	protected float					_nextTargetTime;

	protected Transform				_playerTransform;

	private void Awake(){
		GameObject wagonGameObject = GameObject.FindGameObjectWithTag( "CameraWagon" );
		_wagonTransform			   = wagonGameObject.transform;

		GameObject sceneWagonGameObject = GameObject.FindGameObjectWithTag("SceneWagon");
		if( sceneWagonGameObject ){
			_sceneWagonTransform = sceneWagonGameObject.transform;
		}

		_transform	  = transform;
		_maxSpeedSqr  = maxSpeed * maxSpeed;

		// A Player-tagged object with an AimAhead must exist, or this throws; only its transform
		// is kept.
		_playerAimAhead = GameObject.FindGameObjectWithTag( "Player" ).GetComponent<AimAhead>();
		_playerTransform = _playerAimAhead.transform;
	}

	private void Start(){
		// With no SceneWagon the parent becomes null, so local coordinates are world coordinates.
		_transform.parent = _sceneWagonTransform;

		_velocity	 = ( _transform.forward + Random.insideUnitSphere * 0.1f ) * disengageSpeed;
		_elapsed	 = 0f;
	}

	public void SetTarget(){
		_target = _playerTransform.position;

		//turn into local space
		if( _sceneWagonTransform ){
			_target = _sceneWagonTransform.InverseTransformPoint( _target );
		}

		_nextTargetTime = Time.time + targetingDelay;
	}

	private void Update(){
		_elapsed += Time.deltaTime;

		//check life time, or distance travelled		
		if( _elapsed > lifeTime || ( destroyZTest && _transform.localPosition.z < _target.z - 70f ) ){
			ObjectPoolManager.DestroyPooled( gameObject );
			return;
		}

		// _nextTargetTime starts at 0, so the first Update sets a target. The 70-unit test just
		// above still used the zero vector in that frame.
		if( Time.time >= _nextTargetTime ){
			SetTarget();
		}

		Vector3 targetDirection	= ( _target - _transform.localPosition ).normalized;
		_velocity				+= targetDirection * maxAccel * Time.deltaTime;

		//clamp speed to max speed
		if( _velocity.sqrMagnitude > _maxSpeedSqr ){
			// Example: maxSpeed 20 and velocity (30,0,40), length 50, becomes (12,0,16).
			_velocity.Normalize();
			_velocity = _velocity * maxSpeed;
		}

		_transform.localPosition = _transform.localPosition + _velocity * Time.deltaTime;

		// Facing is set in world space, so the local velocity is turned back through the scene
		// wagon.
		_transform.forward = _sceneWagonTransform ? _sceneWagonTransform.TransformDirection( _velocity )
												  : _velocity;
	}
}
