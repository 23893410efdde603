/*
 * Fires the Weapon held in the object variable on entry, ignoring other values, then finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory ("Railgun")]
public class FireWeaponAction : FsmStateAction
{
	public FsmObject weapon;
	
	public override void OnEnter()
	{
		Weapon weaponObj = weapon.Value as Weapon;
		
		if (weaponObj != null)
		{
			weaponObj.Shoot();
		}
		
		Finish();
	}
	
	public override string ErrorCheck ()
	{
		Weapon weaponObj = weapon.Value as Weapon;
		
		// Passes when the value is a Weapon or its declared type derives from Weapon.
		if (weaponObj == null && !weapon.ObjectType.IsSubclassOf( typeof(Weapon) ))
		{
			return "Parameter class should be derived from Weapon";
		}
		
		return null;
	}
}
