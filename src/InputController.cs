/*
 * Base for input sources that InputMapper polls each frame: subclasses supply a direction, act on
 * the mapper and honour freezing, while this class keeps a lazily created list of frozen weapon
 * slots.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class InputController : MonoBehaviour
{

	private List<WeaponSlot.SlotType> _freezedSlots;

	public abstract Vector3 GetDirection();
	public abstract void ProcessInputs(InputMapper inputMapper);

	public abstract void Freeze(bool freeze);

	public virtual void FreezeSlot(WeaponSlot.SlotType weaponSlot, bool freeze)
	{
		if(_freezedSlots == null)
			_freezedSlots = new List<WeaponSlot.SlotType>();

		// Freezing skips duplicates, so a single unfreeze removes the slot.
		if(freeze && !_freezedSlots.Contains(weaponSlot))
		{
			_freezedSlots.Add(weaponSlot);
		}
		if(!freeze)
		{
			_freezedSlots.Remove(weaponSlot);
		}
	}

	protected List<WeaponSlot.SlotType> FreezedSlots {
		get{
			if(_freezedSlots == null)
				_freezedSlots = new List<WeaponSlot.SlotType>();

			return _freezedSlots;
		}
	}


    public static string MapInputName(string button)
    {
        return button;
    }
}
