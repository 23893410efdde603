using System.Collections;
using UnityEngine;

/// <summary>
/// Hit points. Damage is taken first from an Energy (shield) on the same object; what gets through
/// lowers the health. At zero the object goes into agony (AgonyEvent, OnPlayerAgony for the
/// player) and after agonyTime it dies: DeathEvent, OnDeath (OnPlayerDeath too for the player) with
/// the GameObject as UserInfo, then the object is returned to its pool or destroyed. A pooled object
/// comes back with full health.
/// </summary>
public class Health : MonoBehaviour {

	public enum DamageType {
		BULLET,
		EXPLOSION
	}

	public struct DamageInfo {
		public float amount;
		public DamageType damageType;

		public DamageInfo(float amount, DamageType damageType) {
			this.amount = amount;
			this.damageType = damageType;
		}
	}

	public delegate void DeathHandler();

	public event DeathHandler AgonyEvent = delegate {};
	public event DeathHandler DeathEvent = delegate {};

	public float maxHealth = 100f;

	/// <summary>
	/// Seconds from the agony to the death; 0 dies at once.
	/// </summary>
	public float agonyTime;

	private float _health;
	private bool _alive;
	private Energy _energy;

	public float CurrentHealth {
		get { return _health; }
		set { _health = value; }
	}

	/// <summary>
	/// False from the agony on, even while the object is still there.
	/// </summary>
	public bool IsAlive {
		get { return _alive; }
	}

	void Awake() {
		_energy = GetComponent<Energy>();
	}

	void OnEnable() {
		_health = maxHealth;
		_alive = true;
	}

	/// <summary>
	/// A dying object takes no more damage, so the agony starts once.
	/// </summary>
	public void ApplyDamage(DamageInfo info) {
		if (!_alive) return;
		_health -= _energy ? _energy.Absorb(info.amount) : info.amount;
		if (_health > 0f) return;

		_health = 0f;
		_alive = false;
		AgonyEvent();
		if (CompareTag("Player")) NotificationManager.Instance.SendNotification(NotificationType.OnPlayerAgony, gameObject);
		if (agonyTime > 0f) {
			StartCoroutine(DieAfterAgony());
		} else {
			ProcessDestroy();
		}
	}

	/// <summary>
	/// Kills the object now, also in the middle of its agony.
	/// </summary>
	public void ProcessDestroy() {
		StopAllCoroutines();
		_alive = false;
		DeathEvent();
		NotificationManager.Instance.SendNotification(NotificationType.OnDeath, gameObject);
		if (CompareTag("Player")) NotificationManager.Instance.SendNotification(NotificationType.OnPlayerDeath, gameObject);
		ObjectPoolManager.DestroyPooled(gameObject);
	}

	private IEnumerator DieAfterAgony() {
		yield return new WaitForSeconds(agonyTime);
		ProcessDestroy();
	}
}
