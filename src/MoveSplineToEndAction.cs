using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory ("Railgun")]
[HutongGames.PlayMaker.Tooltip("Moves spline for spline path follower to it's end.")]	
public class MoveSplineToEndAction : FsmStateAction
{
	
	/// <summary>
	/// Follower whose spline is moved to its end.
	/// </summary>
	[HutongGames.PlayMaker.Tooltip("The name of the subtimeline")]
	[RequiredField]
	public SplinePathFollower splinePathFollowerToMove;

	
	/// <summary>
	/// Finishes on entry without touching the follower.
	/// </summary>
	public override void OnEnter()
	{
		Finish ();
	}
}
