/*
 * Plays a sound on entry and, each physics step something stays inside, deals explosion damage to
 * its cached Base's health.
 */
using UnityEngine;

public class DamageArea : MonoBehaviour {
	public float damagePerSecond;
	public AudioSource onEnterSound;

    void OnTriggerEnter()
    {
        onEnterSound.Play();
    }

	void OnTriggerStay (Collider collider) {
		Base target = Manager<BaseCache>.Instance.GetCached(collider);

		if(target && target.HealthCached)
		{
			// Example: 10 per second at a 0.02 s step deals 0.2 damage per call.
			target.HealthCached.ApplyDamage( new Health.DamageInfo(damagePerSecond * Time.deltaTime, Health.DamageType.EXPLOSION) );
		}
	}
}
