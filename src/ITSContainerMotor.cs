using UnityEngine;


/// <summary>
/// Drifts toward one of nine points around the camera wagon, spinning on a random axis.
/// </summary>
public class ITSContainerMotor : MonoBehaviour {
	public float				dispersionRadius;
	public float 				disengageSpeed;
	public float 				maxSpeed;
	public float 				maxAccel;

	public float 				lifeTime;

	public Vector2				minMaxAngularVelocity;

	/// <summary>
	/// Direction from Aiming vector of wagon
	/// X:-1:1 Negative values go left, positive ones go right
	/// Y:-1:1 Negative values go down, positive ones go up
	/// </summary>
	/// <value>The direction.</value>
	public Vector2				Direction{
		// The target is the camera wagon position pushed by Direction times dispersionRadius in
		// wagon space, then turned into scene-wagon local space because Update moves
		// localPosition.
		set{
			if( _wagonTransform != null ){
				//get camera wagon position
				_target = _wagonTransform.position;
			}

			Vector2 dispersion = value * dispersionRadius;

			//trasnform direction into wagon space
			if( _wagonTransform != null ){
				_target += _wagonTransform.TransformDirection( dispersion );
			}

			//turn Scene Wagon space target in worldspace position
			//then into local space to use transform.localPosition
			if( _wagonTransform != null && _sceneWagonTransform != null ){
				_target = _sceneWagonTransform.InverseTransformPoint( _target );
			}			
		}
	}

	protected Transform			_wagonTransform;
	protected Transform			_sceneWagonTransform;
	protected Vector3			_target;
	protected VelocityMeter		_velocityMeter;
	protected Vector3 			_velocity;

	protected Transform			_transform;
	protected float				_maxSpeedSqr;
	protected float				_elapsed;
	protected Vector3 			_rotAxis;
	protected float 			_rotSpeed;

	private void Awake(){
		GameObject	cameraWagon  = GameObject.FindWithTag( "CameraWagon" );
		_wagonTransform				 = cameraWagon.transform;

		GameObject	sceneWagon		 = GameObject.FindWithTag( "SceneWagon" );
		if( sceneWagon != null ){
			_sceneWagonTransform = sceneWagon.transform;
			_velocityMeter = sceneWagon.GetComponent<VelocityMeter>();
		}

		_transform	  = transform;
		_maxSpeedSqr  = maxSpeed * maxSpeed;
	}

	private void Start(){
		GameObject	sceneWagon = GameObject.FindWithTag( "SceneWagon" );
		if( sceneWagon != null ){
			_sceneWagonTransform = sceneWagon.transform;
		}
		transform.parent = _sceneWagonTransform;

		// Random.Range with ints excludes the max, so each axis is -1, 0 or 1: nine dispersion
		// points, one of them the wagon centre.
		Direction	= new Vector2( Random.Range( -1, 2 ), Random.Range( -1, 2 ) );
		_velocity	= ( transform.forward + Random.insideUnitSphere * 0.1f ) * disengageSpeed;
		_elapsed	= 0f;

		_rotAxis	= Random.onUnitSphere;
		_rotSpeed	= Random.Range( minMaxAngularVelocity.x, minMaxAngularVelocity.y );
	}

	private void Update(){
		_elapsed += Time.deltaTime;

		//check life time, or distance travelled		
		if( _elapsed > lifeTime || transform.localPosition.z < _target.z - 70f ){
			if( gameObject != null ){
				ObjectPoolManager.DestroyPooled( gameObject );
			}
			return;
		}

		Vector3 targetDirection	= ( _target - transform.localPosition ).normalized;
		_velocity				+= targetDirection * maxAccel * Time.deltaTime;

		//clamp speed to max speed
		if( _velocity.sqrMagnitude > _maxSpeedSqr ){
			_velocity.Normalize();
			_velocity = _velocity * maxSpeed;
		}

		transform.localPosition = transform.localPosition + _velocity * Time.deltaTime;
	
		//rotate randomaly
		transform.rotation = transform.rotation * Quaternion.AngleAxis( _rotSpeed * Time.deltaTime, _rotAxis );
	}
}
