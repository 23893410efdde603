/*
 * Sends onTrue only when a Player-tagged object exists with a Health above zero; a missing player,
 * missing Health or zero health all send onFalse.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory ("Railgun")]
public class IsPlayerAlive : FsmStateAction
{
	public FsmEvent onTrue;
	
	public FsmEvent onFalse;
	
	public override void OnEnter()
	{
		GameObject player = GameObject.FindWithTag("Player");
					
		if (player)
		{
			Health h = player.GetComponent<Health>();
						
			if (h && h.CurrentHealth > 0)
			{
				Fsm.Event(onTrue);
				return;
			}
		}
		
		Fsm.Event(onFalse);
	}
}
