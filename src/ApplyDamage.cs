/*
 * Deals a fixed amount of typed damage to the Health on the given object on entry, then finishes;
 * objects without Health are left alone.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory ("Health")]
public class ApplyDamage : FsmStateAction
{
	public FsmGameObject gameObject;
	
	public FsmFloat amount;
	
	public Health.DamageType damageType;
	
	public override void OnEnter()
	{
		Health health = gameObject.Value.GetComponent<Health>();
		
		if (health)
		{
			health.ApplyDamage(new Health.DamageInfo(amount.Value, damageType));
		}
		
		Finish();
	}
}
