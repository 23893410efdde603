using UnityEngine;
using HutongGames.PlayMaker;

/// <summary>
/// Initializes objective with some initial params.
/// </summary>
[ActionCategory ("Railgun")]
public class InitObjective : FsmStateAction
{
	public Objective objective;
	
	public override void OnEnter()
	{
		objective.Init();
		
		Finish();
	}
}
