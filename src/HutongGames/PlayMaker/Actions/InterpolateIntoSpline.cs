using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("Move from any point in space into first node of a spline")]
	[ActionCategory ("Railgun")]
	public class InterpolateIntoSpline : FsmStateAction
	{
		[Tooltip("The path we are interpolating into")]
		[RequiredField]	
		public SplinePath splinePath;
		
		[RequiredField]
		[Tooltip("The follower we are moving")]
		public SplinePathFollower follower;

		protected float _elapsedTime;

		protected Vector3 _initialPosition;

		protected Quaternion _initialRotation;

		protected Vector3 _tangent;
		
		public override void OnEnter()
		{
			SplineNode node = splinePath.FirstNode;
						
			// Moves the path's first node onto the follower, so the spline starts where the
			// follower is now.
			node.TransformCached.position = follower.TransformCached.position;
			// The node gets the rotation the follower takes from the path: its local one when it
			// follows in local rotation, else its world one.
			node.TransformCached.rotation = follower.localRotation ? follower.TransformCached.localRotation : follower.TransformCached.rotation;
						
			// Tangent and rotations are recalculated after the node moves, before following
			// starts.
			node.CalculateTangent();
			node.CalculateRotations();

			follower.SetSplinePath(splinePath);
			follower.FollowSpline();
			// Adds a handler on each entry, removed again on exit.
			follower.OnEndEvent += Finish;
			
		}

		public override void OnExit()
		{
			follower.OnEndEvent -= Finish;
		}
	}
}
