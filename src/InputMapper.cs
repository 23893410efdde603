/*
 * Collects the InputController components under this object at Awake and, each frame, sums their
 * directions into the motor's movement while letting each process inputs; facing always follows
 * this transform's forward. Freeze calls fan out to every controller.
 */
using UnityEngine;

public class InputMapper : Manager<InputMapper> {
	public ShipMotor motor;
	protected InputController[] _controllers;
	protected Transform _transform;

	protected override void Awake ()
	{
		base.Awake ();

		_controllers = this.GetComponentsInChildren<InputController>();

		_transform = transform;
	}
	
	void Update ()
	{
		Vector3 dir = Vector3.zero;
		foreach(InputController controller in _controllers)
		{
			dir += controller.GetDirection();
			controller.ProcessInputs(this);
		}

		motor.movementDirection = dir;
		motor.facingDirection = _transform.forward;
	}

	public void Freeze(bool freeze)
	{
		foreach(InputController controller in _controllers)
		{
			controller.Freeze(freeze);
		}
	}

	public void FreezeSlot(WeaponSlot.SlotType weaponSlot, bool freeze)
	{
		foreach(InputController controller in _controllers)
		{
			controller.FreezeSlot(weaponSlot, freeze);
		}
	}
}
