/*
 * Turns every Renderer on the owner's target on or off, per the activate flag, in one step on
 * entry and then finishes; inChildren widens the search to child objects.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory(ActionCategory.GameObject)]
public class ActivateRenderer : FsmStateAction
{
	
	public FsmBool activate;
	public FsmBool inChildren;
	public FsmOwnerDefault target;
	
	public override void OnEnter()
	{
		GameObject go = Fsm.GetOwnerDefaultTarget(target);
		
		if (go != null)
		{
			if (inChildren.Value)
			{
				foreach(Renderer r in go.GetComponentsInChildren<Renderer>())
				{
					r.enabled = activate.Value;	
				}
			}
			else 
			{
				foreach(Renderer r in go.GetComponents<Renderer>())
				{
					r.enabled = activate.Value;
				}	
			}
		}
		
		Finish();
	}
}
