using UnityEngine;

/// <summary>
/// Measures how its object moves, from the change of the transform's position each frame (after the
/// movers have run in Update). A frame without time (paused) keeps the last values.
/// </summary>
public class VelocityMeter : MonoBehaviour {

	private Vector3 _lastPosition;

	public Vector3 Velocity { get; private set; }

	public Vector3 Acceleration { get; private set; }

	public float Speed {
		get { return Velocity.magnitude; }
	}

	/// <summary>
	/// A pooled object starts measuring again from where it is placed.
	/// </summary>
	void OnEnable() {
		_lastPosition = transform.position;
		Velocity = Vector3.zero;
		Acceleration = Vector3.zero;
	}

	void LateUpdate() {
		float dt = Time.deltaTime;
		if (dt <= 0f) return;
		Vector3 velocity = (transform.position - _lastPosition) / dt;
		Acceleration = (velocity - Velocity) / dt;
		Velocity = velocity;
		_lastPosition = transform.position;
	}
}
