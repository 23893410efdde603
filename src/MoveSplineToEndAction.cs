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
	/// Puts the follower on the end of its path; a follow still running ends there on its next step.
	/// </summary>
	public override void OnEnter()
	{
		splinePathFollowerToMove.MoveTo(splinePathFollowerToMove.splinePath.TotalTime);
		Finish ();
	}
}
