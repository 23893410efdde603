/*
 * Hands the owner's target back to ObjectPoolManager on entry and finishes; a missing target is
 * skipped.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory(ActionCategory.GameObject)]
public class DestroyPooled : FsmStateAction
{
	[RequiredField]
	public FsmOwnerDefault target;
	
	public override void OnEnter()
	{
		GameObject go = Fsm.GetOwnerDefaultTarget(target);
		
		if (go != null)
		{
			ObjectPoolManager.DestroyPooled(go);
		}
		
		Finish();
	}
}
