using UnityEngine;
using HutongGames.PlayMaker;

/// <summary>
/// Fails the given objective.
/// </summary>
[ActionCategory ("Railgun")]
public class FailObjective : FsmStateAction
{
	public Objective objective;
	
	public override void OnEnter()
	{
		objective.Fail();
		
		Finish();
	}
	
}
