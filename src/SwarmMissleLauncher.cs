using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fires guided missiles at up to misslesPerShot of the nearest visible enemies, spreading them in
/// a ring.
/// </summary>
public class SwarmMissleLauncher : Weapon
{
	[System.Serializable]
	public class Sounds
	{
		public AudioClip shot;
		public AudioClip noRocket;
		public AudioClip error;
	}

	public GameObject misslePrefab;

	public int misslesPerShot = 5;
	public float viewDistance = 0f;
	public float initialSpeed = 900f;
	public LayerMask enemyMask;

	public int missleCount = 50;
	public bool infiniteAmmo = false;
	public Sounds sounds;

	public Transform shootFrom;

	private SoundPlayer _soundPlayer;

	protected override void Awake ()
	{
		base.Awake ();

		_soundPlayer = requireComponent<SoundPlayer> ();
	}

	public override void Shoot() 
	{
		// While the cooldown is running, a press only plays the error sound.
		if(Cooldown.Running )
		{
			_soundPlayer.PlayClip(sounds.error, true);

			return;
		}

		fire();
	}

	// Missles amunition
	public override int Amunition 
	{
		// Number of missles left
		get 
		{
			return missleCount;
		}
		set
		{
			missleCount = value;
		}
	}

	// Is infinite missle amunition supported by this gun?
	public override bool AmuntionIsInfinite 
	{
		get 
		{
			return infiniteAmmo;
		}
	}

	// Missle to fire
	public override GameObject GetBulletPrefab()
	{
		return misslePrefab;
	}

	// Fire a swarm of missles
	protected void fire() 
	{
		if (missleCount > 0 || infiniteAmmo)
		{
			// List first n enemies that could be locked at
			List<KeyValuePair<Collider, float>> colliders = new List<KeyValuePair<Collider, float>>();

			// get colliders
			Collider[] inRange = Physics.OverlapSphere (_transform.position, viewDistance, enemyMask);

			foreach (Collider col in inRange)
			{
				Enemy enemy = col.GetComponent<Enemy>();
				
				// Add enemy to the list of possible targets
				if(enemy != null && enemy.IsVisible() )
				{
					colliders.Add(new KeyValuePair<Collider, float>(col,Vector3.Distance(_transform.position, col.bounds.center)));
				}
			}
		
			// Sort list by distance
			colliders.Sort((firstPair, nextPair) => {
				// Sorting by distance ascending means the nearest enemies are given missiles
				// first.
				return firstPair.Value.CompareTo(nextPair.Value);
			});
			
			// The count is limited by targets, the per-shot size and, unless ammo is infinite, the
			// stock. For example, 3 targets, 5 per shot and 2 left gives 2 missiles.
			float missleAmount = infiniteAmmo ? Mathf.Min (colliders.Count, misslesPerShot) : Mathf.Min (new int[]{ colliders.Count, misslesPerShot, missleCount } );

			// fire missles
			Transform from = shootFrom ? shootFrom : _transform;
			for (int i = 0; i < missleAmount; i++)
			{
				// Calculate angle for current missle
				Vector3 offset = Quaternion.AngleAxis (360/(missleAmount+1) * i, from.forward) * from.right * initialSpeed;

				// The missile count is decremented inside fireMissleAt, once per missile.
				GuidedMissle m = fireMissleAt(colliders[i].Key.transform);
				m.Velocity += offset;
			}

			// Post fire actions
			if (missleAmount > 0)
			{
				// play sound
				_soundPlayer.PlayClip(sounds.shot, true);

				// start cooldown
				Cooldown.Enable();

				// notify scripts about shooting
				RaiseOnShoot();
			}
			else
			{
				// With stock left but no visible enemy, nothing is fired and no cooldown starts.
				_soundPlayer.PlayClip(sounds.error, true);
			}
			
			// With infinite ammo the count can reach zero, but the state stays.
			if (missleCount <= 0 && !infiniteAmmo)
			{
				SetState(State.NO_AMMO);
			}
		} 
		else 
		{
			_soundPlayer.PlayClip(sounds.noRocket, true);
		}
	}

	// fire a missle to the target
	protected GuidedMissle fireMissleAt(Transform target) 
	{
		GuidedMissle missle = null;

		// Falls back to the launcher's own transform when no shootFrom point is set.
		Vector3 position = shootFrom ? shootFrom.position : _transform.position;
		Vector3 forward = shootFrom ? shootFrom.forward : _transform.forward;

		if ( missleCount > 0 || infiniteAmmo ) 
		{
			// Spawn the bullet from the pool
			GameObject shot = ObjectPoolManager.CreatePooled(misslePrefab, position, Quaternion.LookRotation (forward));

			// Some minimal speed cannot be zero - is the missle suppose to run though?
			// Not neccessarly - launcher could be fixed - Heat seeking launchers are whining when attached
			// to the combat drone
			missle = shot.GetComponent<GuidedMissle>();
			missle.Target = target;
			// A speed of at least 1 is used, so a stationary launcher still gives the missile a
			// forward velocity.
			missle.Velocity = Mathf.Max (VelocityMeter.Speed, 1f) * forward;
			
			missleCount -= 1;
		}

		return missle;
	}
}
