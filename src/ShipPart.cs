/*
 * A weapon that never fires and has no projectile.
 */
using UnityEngine;

public class ShipPart : Weapon 
{
	
	public override void Shoot()
	{
	}

	public override GameObject GetBulletPrefab ()
	{
		return null;
	}
}
