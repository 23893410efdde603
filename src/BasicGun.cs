/*
 * Fires pooled bullets at the current aim target from a repeating coroutine for as long as
 * shooting is requested. Shoot raises a flag and starts the loop only when it is not already
 * running. StopShooting just clears the flag, so the loop ends after its current wait. Each shot,
 * the first included, comes one shootingDelay after the previous step.
 */
using UnityEngine;
using System.Collections;

public class BasicGun : Weapon
{
    public float shootingDelay;
    public Bullet bulletPrefab;
    public float aimDispersion;
    
    protected bool _isShooting;
    protected bool _isCoroutineRunning;
    protected SoundPlayer _soundPlayer;
    protected GameObject _bulletPrefabGo;

    protected override void Awake()
    {
        base.Awake();
        _soundPlayer = this.requireComponent<SoundPlayer>();
        _bulletPrefabGo = bulletPrefab.gameObject;
    }

    /// <summary>
    /// Both flags are reset on re-enable because Unity stops coroutines when the object is
    /// disabled. The stopped loop never reaches the line that clears _isCoroutineRunning, so
    /// without this reset Shoot could never start it again.
    /// </summary>
    protected void OnEnable() {
        _isShooting = false;
        _isCoroutineRunning = false;
    }

    public override void Shoot()
    {
        _isShooting = true;
        if( !_isCoroutineRunning ) {
            StartCoroutine( ShootAtPlayer() );
        }
    }

    public override void StopShooting()
    {
        _isShooting = false;
    }

    private IEnumerator ShootAtPlayer() {
        _isCoroutineRunning = true;
        yield return new WaitForSeconds( shootingDelay );
        while( _isShooting ) {
            Base target = AimController.Target;
            if( target ) {
                float shooterSpeed = VelocityMeter.Speed;
                Vector3 bulletPos = TransformCached.position;
                // Leads the target for a projectile moving at shooter speed plus bullet speed. It
                // then offsets the aim point by a random amount within a sphere of radius
                // aimDispersion.
                Vector3 predictPos = target.AimAhead.Intercept( bulletPos, shooterSpeed + bulletPrefab.currentSpeed );
                predictPos += UnityEngine.Random.insideUnitSphere * aimDispersion;
                var bullet = ObjectPoolManager.CreatePooled( _bulletPrefabGo, bulletPos, Quaternion.LookRotation( ( predictPos  - bulletPos ) ) );
                // VelocityChange adds the shooter's own speed along the aim direction instantly,
                // ignoring mass.
                bullet.GetComponent<Rigidbody>().AddForce( ( predictPos  - bulletPos ).normalized * shooterSpeed, ForceMode.VelocityChange );
                _soundPlayer.Play( true );
            } else {
                // Losing the target ends the loop even while _isShooting is still true. The next
                // Shoot call restarts it after a fresh delay.
                break;
            }
            yield return new WaitForSeconds( shootingDelay );
        }
        _isCoroutineRunning = false;
    }

    public override GameObject GetBulletPrefab()
    {
        if( _bulletPrefabGo == null ) {
            _bulletPrefabGo = bulletPrefab.gameObject;
        }
        return _bulletPrefabGo;
    }
}
