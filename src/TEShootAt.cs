/*
 * Makes the weapon in the chosen slot fire at a fixed target between a START and a STOP action. On
 * START the weapon's aim controller is saved and swapped for a SimpleAimController aimed at
 * target. On STOP the saved controller is put back, so the two actions must come in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using AmpUnityTimeline;

public class TEShootAt : TimelineEvent
{
	public enum Action
	{
		START,
		STOP
	}

	public WeaponSlot.SlotType weaponSlot;

	public Base target;

	private AimController _weaponAimController;

	private SimpleAimController _dummyController;

	protected override void Awake()
	{
        // Added once here and reused by every START; target is copied now, so later changes to the
        // field do not reach the controller.
        _dummyController = this.gameObject.AddComponent<SimpleAimController>();			
		_dummyController.target = target;
	}

	public override void StartEvent(int actionId)
	{
		if (actionId == (int)Action.START)
		{
			Weapon weapon = WeaponSlot.GetWeaponSlot(weaponSlot).Weapon;
			_weaponAimController = weapon.AimController;
			weapon.AimController = _dummyController;
			weapon.Shoot();
		}
		else
		{
			Weapon weapon = WeaponSlot.GetWeaponSlot(weaponSlot).Weapon;
			weapon.StopShooting();
			weapon.AimController = _weaponAimController;
		}
	}

	public override void EditorStartEvent(int actionId)
	{
	}

	public override void EditorUpdate(int actionId, float localTime)
	{
	}

	public override void UpdateTo(int actionId, float localTime)
	{
	}

	public override Dictionary<int, string> Actions
	{
		get
		{
			return new Dictionary<int, string>
			{
				{ (int)Action.START, "Start" },
				{ (int)Action.STOP, "Stop" }
			};
		}
	}

	public override string GetName(int actionid)
	{
		return name + ": " + Actions[actionid];
	}

	public override float GetDuration(int actionId)
	{
		return 0f;
	}
}
