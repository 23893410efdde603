using UnityEngine;
using System.Linq;

// basic class for weapon component
public abstract class Weapon : Base
{
	public delegate void StateChangedHandler(State state);
	public delegate void Handler();

	private AimController _aimController;
	private VelocityMeter _velocityMeter;
	private Weapon.State _state;
	private Cooldown _cooldown;
	
	// Enable ExhaustEmitter in ship full configuration
	public Transform[] tailTransforms;
	
	//Lv2 hulls
	private const string LV1_HULL = "ShipLV1";
	public bool isLV1Weapon;
	public Mesh lv2Replacement;
	public GameObject lv2Glow;

	public string weaponId;

	/// <summary>
	/// Empty default handlers let events be raised without null checks.
	/// </summary>
	public event StateChangedHandler StateChanged = delegate {};
	public event Handler OnShoot = delegate {};

	// Shoot some ammunition
	public abstract void Shoot();

	// Get prefab with projectile the weapon should fire
	public abstract GameObject GetBulletPrefab();

	protected override void Start()
	{
		base.Start();

		// A weapon that no WeaponSlot armed (an enemy's) aims with the AimController and measures
		// with the VelocityMeter of the ship carrying it.
		if (_aimController == null)
		{
			AimController aimController = GetComponentInParent<AimController>();
			if (aimController)
			{
				AimController = aimController;
			}
		}
		if (_velocityMeter == null)
		{
			VelocityMeter = GetComponentInParent<VelocityMeter>();
		}

		_state = State.READY;
	}
	
	protected virtual void OnDestroy()
	{
		if (_aimController) 
		{
			// Unsubscribing here stops a destroyed weapon from being called by the aim controller.
			_aimController.TargetChanged -= OnTargetChanged;	
		}
	}

	// Get current weapon state
	public virtual State GetState()
	{
		return _state;
	}

	// cached cooldown component for faster access
	public Cooldown Cooldown
	{
		get 
		{
			// Looked up on first use and cached; it stays null if the object has no Cooldown.
			if( !_cooldown )
			{
				_cooldown = GetComponent<Cooldown>();
			}

			return _cooldown; 
		}
	}

	// Set current state and call notificate current state listeners
	protected virtual void SetState(State newState)
	{
		_state = newState;
		// State changes are always broadcast, even when the new state equals the old one.
		StateChanged(newState);
	}

	// measures weapon holder's velocty
	public virtual VelocityMeter VelocityMeter 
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

	public virtual AimController AimController
	{
		get 
		{
			return _aimController;
		}
		set 
		{
			if( _aimController != null )
			{
				// The old controller is unsubscribed first so handlers never stack up.
				_aimController.TargetChanged -= OnTargetChanged;
			}

			_aimController = value;
			// Assigning null here would throw when subscribing.
			_aimController.TargetChanged += OnTargetChanged;
		}
	}

	public virtual string WeaponId
	{
		get
		{
			return weaponId;
		}
	}

	// Used to stop shooting sequence (laseres etc)
	public virtual void StopShooting()
	{
	}

	// Initialie emitter with weapons particles
	public void InitExhaustEmitter(ExhaustEmitter em)
	{
		// The hull is read from the "shipBodyId" preference. Any hull except "ShipLV1" gets the
		// upgraded mesh and glow.
		if (PlayerPrefs.GetString (PersistentGameStateManager.SHIP_BODY_ID) != LV1_HULL)
		{
			//Replace main gun mesh
			if (isLV1Weapon && lv2Replacement != null)
			{
				GetComponent<MeshFilter>().sharedMesh = lv2Replacement;

				//Activate green emission for the gun
				if (lv2Glow)
				{
					lv2Glow.SetActive (true);
				}
			}
		}
		else if (isLV1Weapon)//deactivate GREEN emission for lv1 hull only
		{
			if (lv2Glow)
			{
				lv2Glow.SetActive (false);
			}

			// LV1 weapons on the LV1 hull skip adding tail emitters.
			return;
		}

		if (tailTransforms.Length > 0)
		{
			// Tail transforms are appended to the emitter's existing list, so calling this twice
			// adds them twice.
			em.tailTransforms = em.tailTransforms.Concat(tailTransforms).ToArray();
			em.Initialize ();
		}
	}

	// notify handlers that the shot button was pressed
	protected void RaiseOnShoot()
	{
		OnShoot ();
	}

	// How many ammunition left
	public virtual int Amunition
	{
		get
		{
			// -1 together with infinite ammo marks a weapon without an ammo count.
			return -1;
		}
		set
		{
			
		}
	}

	// Does weapon shoot infinite amount of ammunition
	public virtual bool AmuntionIsInfinite
	{
		get
		{
			return true;
		}
	}
	public enum State
	{
		READY,
		NO_AMMO,
		COOLDOWN
	};

	protected virtual void OnTargetChanged (bool hasTarget)
	{
	}
}
