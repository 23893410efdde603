using UnityEngine;

// Simple bullet/laser class
public class SimpleBullet : Bullet
{
	public float speed = 100f;

	public float time = 3f;

	private float _spawnTime;

	protected override void Awake ()
	{
		base.Awake ();
	}

	// Use this for initialization
	protected override void Start ()
	{
		base.Start ();

		// The lifetime countdown starts when Start runs.
		_spawnTime = Time.time;

		//In case of physics engine was used - add the force to the rigidbody
		if( !RigidbodyCached.isKinematic )
		{
			RigidbodyCached.velocity = Vector3.zero;
			RigidbodyCached.angularVelocity = Vector3.zero;
			RigidbodyCached.AddForce(_transform.forward * speed, ForceMode.VelocityChange);
		}
	}

	void Update()
	{
		// Check if the bullet liveness expired
		if( Time.time < _spawnTime + time )
		{
			// The bullet is a simple straight line
			if( RigidbodyCached.isKinematic )
			{
				// A kinematic body is moved by hand each frame at a constant speed.
				_transform.position += _transform.forward*speed*Time.deltaTime;
			}
		}
		else
		{
			// Destroy the bullet
			ObjectPoolManager.DestroyPooled(GameObjectCached);
		}
	}

	public override float currentSpeed 
	{
		get {
			return speed;
		}
	}
}
