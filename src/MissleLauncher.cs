/*
 * Fires one guided missile after a timed lock-on. Shoot arms locking only when there is a target
 * and ammo. Update times how long AimController keeps the same target and tells the HUD through
 * notifications. StopShooting fires only if the lock lasted lockOnTime; otherwise it cancels.
 * Missile count drops per launch and switches the weapon to NO_AMMO at zero.
 */
using UnityEngine;
    
public class MissleLauncher : Weapon
{
	[System.Serializable]
	public class Sounds
	{
		public AudioClip shot;
		public AudioClip error;
		public AudioClip noRocket;
	}
	
	public GameObject misslePrefab;
	
	public float lockOnTime = 3f;
	public int missleCount = 5;
	public Sounds sounds;
	
	private float _elapsedTime;
	private Transform _target;
	private bool _locking;
	private SoundPlayer _soundPlayer;

	protected override void Start ()
	{
		base.Start ();
		_soundPlayer = requireComponent<SoundPlayer> ();
	}

	private void Update()
	{
		if (_locking) 
		{
			// Locking follows whatever AimController currently selects, so changing aim restarts
			// the lock.
			Base target = AimController.Target;

			if (target)
			{
				// check if we still watch the same object
				if (target.TransformCached == _target)
				{
					// Measure lock time
					_elapsedTime += Time.deltaTime;
				}
				else
				{
					// We are aimin on diffrent target than before
					_elapsedTime = 0f;
					// The first Update after Shoot always lands here, because _target starts null,
					// so OnLockStart is sent once per new target.
					_target = target.TransformCached;

					// notify hud to reset visuals
					NotificationManager.Instance.SendNotification(new Notification(NotificationType.OnLockStart, lockOnTime));
				}
			}
			else
			{
				// we lost the target
				_elapsedTime = 0f;
				_target = null;

				// notify hud to reset visuals
				NotificationManager.Instance.SendNotification(new Notification(NotificationType.OnLockCancelled));

				// Losing the target ends locking, so the button must be pressed again to start a
				// new lock.
				_locking = false;
			}
		}
	}

	// Shoot action - start locking
	public override void Shoot()
	{
		if (AimController.Target)
		{
			if (missleCount > 0)
			{
				_locking = true;
			}
			else
			{
				_soundPlayer.PlayClip(sounds.noRocket, true);
			}
		}
		else
		{
			_soundPlayer.PlayClip(sounds.error, true);
		}
	}

	// stop shooting action - release and fire missle
	public override void StopShooting()
	{
		// The lock must be held the whole time; e.g. with lockOnTime 3, releasing at 2.5 seconds
		// only sends OnLockCancelled.
		if (_target && ( _elapsedTime >= lockOnTime ) ) 
		{
			fire();
			NotificationManager.Instance.SendNotification(NotificationType.OnLockEnd);
		}
		else
		{
			NotificationManager.Instance.SendNotification(new Notification(NotificationType.OnLockCancelled));
		}

		_target = null;
		_locking = false;
	}

	public override int Amunition 
	{
		get 
		{
			return missleCount;
		}
		set
		{
			missleCount = value;
		}
	}

	public override bool AmuntionIsInfinite 
	{
		get 
		{
			return false;
		}
	}

	public override GameObject GetBulletPrefab()
	{
		return misslePrefab;
	}

	protected void fire() 
	{
		if (missleCount > 0)
		{
			// The missile is oriented along the launcher forward and homes on the locked
			// transform.
			GameObject shot = ObjectPoolManager.CreatePooled (misslePrefab, _transform.position, Quaternion.LookRotation (_transform.forward));
			GuidedMissle missle = shot.GetComponent<GuidedMissle> ();
			
			missle.Target = _target;
			missle.Velocity = VelocityMeter.Speed * transform.forward;

			_elapsedTime = 0f;
			_target = null;

			missleCount--;

			_soundPlayer.PlayClip (sounds.shot, true);

			// NO_AMMO is set the moment the last missile leaves, not on the next failed shot.
			if (missleCount <= 0) 
			{
				SetState(State.NO_AMMO);
			}
		} 
		else 
		{
			_soundPlayer.PlayClip(sounds.noRocket, true);
		}
	}

}
