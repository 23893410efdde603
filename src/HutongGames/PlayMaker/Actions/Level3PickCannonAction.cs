/*
 * Picks which cannon the FSM goes to next, alternating left and right while both live, falling
 * back to the survivor, and sending nextStage once neither has a living Health.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory ("Railgun/Level3")]
	[Tooltip("Stage 1 Path calculation")]	
	public class Level3PickCannonAction : FsmStateAction
	{
		public FsmEvent left;

		public FsmEvent right;
		
		public FsmEvent nextStage;
		
		public GameObject leftCannon;

		public GameObject rightCannon;

		protected Health _leftHealth;

		protected Health _rightHealth;

		protected bool _wasLeft;

		protected bool _isLeftAlive = true;

		protected bool _isRightAlive = true;

		protected bool _firstFrame = true;

		public override void OnEnter()
		{		
			_isLeftAlive = true;
			_isRightAlive = true;

			_leftHealth = leftCannon.GetComponentInChildren<Health>();
			if (_leftHealth)
			{
				_isLeftAlive = _leftHealth.IsAlive;
			}
			else
			{
				_isLeftAlive = false;
			}

			_rightHealth = rightCannon.GetComponentInChildren<Health>();
			if (_rightHealth)
			{
				_isRightAlive = _rightHealth.IsAlive;
			}
			else
			{
				_isRightAlive = false;
			}

			// With both alive and _wasLeft false the left branch fires; after the flip, the next
			// entry goes right. A cannon without Health counts as dead.
			if ((_wasLeft || !_isLeftAlive) && _isRightAlive)
			{
				Fsm.Event(right);
			}
			else if ((!_wasLeft || !_isRightAlive) && _isLeftAlive)
			{
				Fsm.Event(left);
			}
			else 
			{
				Fsm.Event(nextStage);
			}

			// _wasLeft persists between entries and flips each time, whichever event fired.
			_wasLeft = !_wasLeft;

			Finish();
		}		
	}
}
