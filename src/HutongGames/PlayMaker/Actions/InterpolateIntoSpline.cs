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
			// The node gets the follower's local rotation as its world rotation, which matches
			// only when the follower has no rotated parent.
			node.TransformCached.rotation = follower.TransformCached.localRotation;
						
			// Tangent and rotations are recalculated after the node moves, before following
			// starts.
			node.CalculateTangent();
			node.CalculateRotations();

			follower.SetSplinePath(splinePath);
			follower.FollowSpline();
			// Adds a new handler on each entry, none of them removed.
			follower.OnEndEvent += () => Finish ();
			
		}
	}
}
