using UnityEngine;

/// <summary>
/// A turret part that turns about one local axis only (a base about its up, a barrel about its
/// right), toward the LookAt point, at turnSpeed degrees per second. Reset turns it back to where it
/// started.
/// </summary>
public class AxisLookAt : MonoBehaviour {

	/// <summary>
	/// Unit axis in the part's starting local frame.
	/// </summary>
	public Vector3 axis = Vector3.up;

	public float turnSpeed = 90f;

	private Quaternion _rest;
	private Vector3 _lookAt;
	private bool _aiming;

	public Vector3 LookAt {
		get { return _lookAt; }
		set {
			_lookAt = value;
			_aiming = true;
		}
	}

	public void Reset() {
		_aiming = false;
	}

	void Awake() {
		_rest = transform.localRotation;
	}

	void Update() {
		Transform t = transform;
		Quaternion goal = _rest;
		if (_aiming) {
			// The starting pose in world space: the parent's rotation times the starting local one.
			Quaternion rest = t.rotation * Quaternion.Inverse(t.localRotation) * _rest;
			Vector3 worldAxis = rest * axis;
			Vector3 forward = rest * Vector3.forward;
			Vector3 to = _lookAt - t.position;
			// Only the part of the direction across the axis can be turned to.
			to -= Vector3.Dot(to, worldAxis) * worldAxis;
			float angle = Vector3.Angle(forward, to) * Mathf.Sign(Vector3.Dot(worldAxis, Vector3.Cross(forward, to)));
			goal = _rest * Quaternion.AngleAxis(angle, axis);
		}
		t.localRotation = Quaternion.RotateTowards(t.localRotation, goal, turnSpeed * Time.deltaTime);
	}
}
