using UnityEngine;

/// <summary>
/// A turret that tracks the aim target ahead of time and fires its guns in turn at a given
/// frequency.
/// </summary>
public class TurretEntity : Weapon
{
	public GameObject bulletPrefab;

	public TurretGun[] guns;
	public float frequency = 1f;
	public float aimDispersion = 0f;

	public bool bufferedSound = false;

	private float _elapsed;
	private int _current;
	private bool _shooting;
	private float _delay;

	private AxisLookAt[] _turretElements;
	private SoundPlayer _soundPlayer;
	private bool _shotFired;
	private float _bulletSpeed;

	protected override void Awake ()
	{
		base.Awake ();
		
		// The time between shots is 1/frequency, so a frequency of 4 gives 0.25 s. A frequency of
		// 0 makes the delay infinite.
		_delay = 1f/frequency;
		_turretElements = GetComponentsInChildren<AxisLookAt>();
		_shotFired = false;

		_soundPlayer = requireComponent<SoundPlayer> ();	

		// The bullet prefab must have a Bullet component, because its speed is used for lead
		// aiming.
		_bulletSpeed = bulletPrefab.GetComponent<Bullet> ().currentSpeed;

		foreach (var gun in guns) 
		{
			gun.BulletPrefab = bulletPrefab;
		}

		// Start firing at some random moment
		_elapsed = UnityEngine.Random.Range(0f, _delay);

	}

	public override VelocityMeter VelocityMeter {
		get {
			return base.VelocityMeter;
		}
		set {
			// The speed meter is passed on to every gun, so bullets inherit the carrier's speed.
			base.VelocityMeter = value;

			foreach (var gun in guns)
			{
				gun.VelocityMeter = value;
			}
		}
	}

	// Check elapsed time to fire automaticaly
	void LateUpdate () 
	{
		bool shouldAim = AimController.Target != null;

		// Get aim target vector or stright forward if no target assigned
		Vector3 target = shouldAim ? AimController.Target.AimAhead.Intercept(_transform.position, _bulletSpeed + VelocityMeter.Speed) : _transform.forward*1000 + _transform.position;

		foreach (var ts in _turretElements)
		{
			if(shouldAim)
			{
				ts.LookAt = target;
			}
			else
			{
				ts.Reset();
			}
		}

		_elapsed += Time.deltaTime;

		if (_shooting) 
		{
			// Update look at with current target + dispersion
			target += UnityEngine.Random.insideUnitSphere * aimDispersion;

			if (_elapsed >= _delay) 
			{
				_elapsed = 0f;
				guns [_current].ShootAt (target);
				_current++;
				// Guns fire in round-robin order. With 3 guns the order is 0, 1, 2, 0 and so on.
				_current %= guns.Length;

				if(!_shotFired && bufferedSound)
				{
					// buffered sound enabled - repeat the same sound till the end of buffering
					// this is a bit optimization to avoid whining at the beginning of firing 
					_soundPlayer.Repeat(_delay, 0);
				}

				_shotFired = true;

				if(!bufferedSound)
				{
					_soundPlayer.Play(true);
				}
			}
		}
	}

	public override void Shoot()
	{
		_shooting = true;
	}

	public override void StopShooting()
	{
		_shooting = false;

		if(_shotFired)
		{
			// The sound is only ended if at least one shot fired during this burst.
			_soundPlayer.End ();
		}

		if(bufferedSound)
		{
			_soundPlayer.StopRepeating ();
		}

		_shotFired = false;
	}

	public override GameObject GetBulletPrefab ()
	{
		return bulletPrefab;
	}
}
