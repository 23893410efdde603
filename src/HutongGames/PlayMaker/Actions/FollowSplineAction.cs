/*
 * Points a SplinePathFollower at a SplinePath and starts it on entry; the action finishes when the
 * follower raises OnEndEvent.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("Make a SplinePathFollower follow a SplinePath")]
	[ActionCategory ("Railgun")]
	public class FollowSplineAction : FsmStateAction
	{
		[Tooltip("The Follower that will be fired")]
		[RequiredField]	
		public SplinePathFollower splinePathFollower;
		
		[RequiredField]
		[Tooltip("The Pathh which SplinePathFollwer will be following")]	
		public SplinePath splinePath;
		
		public override void OnEnter()
		{
			splinePathFollower.SetSplinePath(splinePath);
			splinePathFollower.FollowSpline();
			
			// The handler is added on every entry and removed again on exit.
			splinePathFollower.OnEndEvent += Finish;
		}

		public override void OnExit()
		{
			// Unsubscribing on exit keeps a later OnEndEvent from finishing this action while
			// another state runs.
			splinePathFollower.OnEndEvent -= Finish;
		}
	}
	
}
