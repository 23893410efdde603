using UnityEngine;

/// <summary>
/// Flies the player's ship, a child of the camera wagon. InputMapper sets movementDirection (x and y
/// across the view, about unit length) and facingDirection each frame: the ship moves in the wagon's
/// plane at speed, kept within area of the centre, faces facingDirection with the wagon's up and
/// banks into sideways moves. BarrelRoll spins it once about its nose.
/// </summary>
public class ShipMotor : MonoBehaviour {

	public Vector3 movementDirection;
	public Vector3 facingDirection = Vector3.forward;

	public float speed = 10f;
	public Vector2 area = new Vector2(10f, 6f);
	public float bankAngle = 30f;
	public float rollTime = 0.6f;

	/// <summary>
	/// Degrees of the barrel roll still to turn.
	/// </summary>
	private float _roll;

	void Update() {
		Transform t = transform;
		Vector3 position = t.localPosition + movementDirection * speed * Time.deltaTime;
		position.x = Mathf.Clamp(position.x, -area.x, area.x);
		position.y = Mathf.Clamp(position.y, -area.y, area.y);
		t.localPosition = position;

		_roll = Mathf.MoveTowards(_roll, 0f, 360f / rollTime * Time.deltaTime);
		t.rotation = Quaternion.AngleAxis(_roll - movementDirection.x * bankAngle, facingDirection) * Quaternion.LookRotation(facingDirection, t.parent.up);
	}

	/// <summary>
	/// Rolls toward the sideways part of direction: to the left for negative x, else to the right.
	/// </summary>
	public void BarrelRoll(Vector3 direction) {
		_roll = direction.x < 0f ? -360f : 360f;
	}
}
