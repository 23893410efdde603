/*
 * Launches one pooled guided missile per Shoot call, homing on the aim target when there is one,
 * and tracks a missile count unless ammo is infinite. While the cooldown is running, Shoot only
 * plays the error sound. Otherwise the missile starts at the shooter's speed along the launch
 * direction, the count drops, the cooldown restarts, and once a finite count reaches zero the
 * weapon switches to NO_AMMO.
 */
using UnityEngine;

public class BasicLauncher : Weapon
{
    public GameObject misslePrefab;
    public bool infiniteAmmo;
    public Transform shootFrom;
    public AudioClip shootSound;
    public AudioClip errorSound;

    private SoundPlayer _soundPlayer;
    private int _missleCount = 0;

    protected override void Start()
    {
        base.Start();
        _soundPlayer = this.requireComponent<SoundPlayer>();
    }
    
    public override int Amunition {
        get {
            // Infinite ammo is reported as -1 rather than as the stored count.
            return infiniteAmmo ? -1 : _missleCount;
        }
        set {
            _missleCount = value;
        }
    }
	
    public override bool AmuntionIsInfinite {
        get {
            return infiniteAmmo;
        }
    }

    public override void Shoot()
    {
        if( Cooldown && Cooldown.Running ) {
            _soundPlayer.PlayClip( errorSound, true );
            return;
        } else {
            if( _missleCount > 0 || infiniteAmmo ) {
                
                // Falls back to this object's own transform when no launch point is assigned.
                Vector3 position = shootFrom ? shootFrom.position : _transform.position;
                Vector3 forward = shootFrom ? shootFrom.forward : _transform.forward;
                
                GameObject go = ObjectPoolManager.CreatePooled( misslePrefab, position, Quaternion.LookRotation( forward ) );
                GuidedMissle missle = go.GetComponent<GuidedMissle>();
                if( AimController.Target ) {
                    missle.Target = AimController.Target.TransformCached;
                }
                missle.Velocity = VelocityMeter.Speed * forward;
                _missleCount--;
                _soundPlayer.PlayClip( shootSound, true );
                if( Cooldown ) {
                    Cooldown.Enable();
                }

                if( _missleCount <= 0 && !infiniteAmmo ) {
                    SetState( State.NO_AMMO );
                }

                RaiseOnShoot();
            }
        }
    }
    
    public override GameObject GetBulletPrefab()
    {
        return misslePrefab;
    }
}
