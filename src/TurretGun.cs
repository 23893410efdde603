using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A single barrel that spawns a bullet toward a point and flashes its muzzle objects.
/// </summary>
public class TurretGun : Base
{
	public List<GameObject> muzzles;

	private GameObject _bulletPrefab;
	private VelocityMeter _velocityMeter;

	public GameObject BulletPrefab
	{
		get
		{
			return _bulletPrefab;
		}
		set 
		{
			_bulletPrefab = value;
		}
	}

	public VelocityMeter VelocityMeter
	{
		get
		{
			return _velocityMeter;
		}
		set
		{
			_velocityMeter = value;
		}
	}

	protected override void Start ()
	{
		base.Start ();
		// if no muzzles set, try to search for one
		if (muzzles == null || muzzles.Count < 1)
		{
			// Muzzles default to a direct child named "Muzzle"; if none is found, the list stays
			// as it was.
			Transform defaultMuzzle = TransformCached.Find ("Muzzle");;

			if(defaultMuzzle)
			{
				muzzles = new List<GameObject>();
				muzzles.Add (defaultMuzzle.gameObject);
			}
		}
	}

	// Shoot at direction
	public void ShootAt(Vector3 target)
	{
		// Get current position
		Vector3 position = _transform.position;

		// Direction to the target
		Vector3 shotDirection = target - position;

		// Spawn the bullet from the pool
		GameObject shot = ObjectPoolManager.CreatePooled (_bulletPrefab, position, Quaternion.LookRotation(shotDirection, _transform.up));

		// If velocity is assigned - add the speed to bullet direction
		if (_velocityMeter) 
		{
			Base cached = Manager<BaseCache>.Instance.GetCached(shot);
			// This adds the carrier's speed along the shot line. It needs the pooled bullet to be
			// cached with a Rigidbody.
			cached.RigidbodyCached.AddForce(_velocityMeter.Speed * shotDirection.normalized, ForceMode.VelocityChange);
		}

		foreach(var muzzle in muzzles)
		{
			// Muzzle objects are only switched on here; something else must turn them off.
			muzzle.SetActive (true);
		}
	}
}
