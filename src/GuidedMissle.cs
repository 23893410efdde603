using UnityEngine;

/// <summary>
/// A homing missile. The launcher sets its Velocity (the carrier's motion, a push off the rail) and
/// its Target; each frame the velocity is steered toward the target, changing by at most
/// acceleration per second until it reaches speed, and moves the missile, which faces where it flies.
/// Without a target it speeds up straight on. It goes back to the pool after lifetime seconds unless
/// it hits something first.
/// </summary>
public class GuidedMissle : Bullet {

	public float speed = 300f;
	public float acceleration = 600f;
	public float lifetime = 8f;

	private float _age;

	public Transform Target { get; set; }

	public Vector3 Velocity { get; set; }

	public override float currentSpeed {
		get { return speed; }
	}

	/// <summary>
	/// A missile taken from the pool forgets its last flight.
	/// </summary>
	void OnEnable() {
		Target = null;
		Velocity = Vector3.zero;
		_age = 0f;
	}

	void Update() {
		float dt = Time.deltaTime;
		Vector3 heading = Target ? Target.position - _transform.position : _transform.forward;
		Velocity = Vector3.MoveTowards(Velocity, heading.normalized * speed, acceleration * dt);
		_transform.position += Velocity * dt;
		_transform.rotation = Quaternion.LookRotation(Velocity, _transform.up);

		_age += dt;
		if (_age > lifetime) ObjectPoolManager.DestroyPooled(gameObject);
	}
}
