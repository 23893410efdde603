/*
 * On trigger contact with anything that has Health, deals explosion damage to it and then destroys
 * the mine through selfHealth. Contacts without Health are ignored.
 */
using UnityEngine;

public class MineExplodeRadar : Base {
	public float damage;
	public Health	selfHealth;
	
	void OnTriggerEnter( Collider other ) {
		Health health = other.GetComponent<Health>();
		if( health ){
			Health.DamageInfo info;
			info.amount 	= damage;
			info.damageType = Health.DamageType.EXPLOSION;
			health.ApplyDamage( info );

			selfHealth.ProcessDestroy();
		}
	}
}
