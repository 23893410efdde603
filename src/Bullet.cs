using UnityEngine;

/// <summary>
/// A projectile. When it hits something it deals damage to the Health there, leaves an
/// explosionPrefab (from the pool, which PrewarmPlayerBulletsPool fills) where it is, and goes back
/// to its pool.
/// </summary>
public abstract class Bullet : Base {

	public GameObject explosionPrefab;

	public float damage;

	/// <summary>
	/// The speed of the shot, which lead aiming reads from the prefab.
	/// </summary>
	public abstract float currentSpeed { get; }

	void OnCollisionEnter(Collision collision) {
		Health health = collision.gameObject.GetComponent<Health>();
		if (health) health.ApplyDamage(new Health.DamageInfo(damage, Health.DamageType.BULLET));
		ObjectPoolManager.CreatePooled(explosionPrefab, _transform.position, _transform.rotation);
		ObjectPoolManager.DestroyPooled(gameObject);
	}
}
