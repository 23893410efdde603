/*
 * Finishes at once on entry without further work; ErrorCheck returns null, which PlayMaker reads
 * as no error, while the RequiredField marks make the editor demand all three fields.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("Checks whether user has enough objective points at this time")]
	[ActionCategory ("Railgun")]
	public class CheckpointObjective : FsmStateAction
	{

		[Tooltip("Event name pointing state to which user is shifted back")]
		[RequiredField]
		public FsmEvent shiftBackPointEvent;

		[RequiredField]
		public GameObject restartMenu;

		[RequiredField]
		public GameObject darkScreenSprite;
	
		public override void Reset()
		{
		}


		public override void OnEnter ()
		{
			Finish ();
		}

		public override string ErrorCheck ()
		{
			return null;
		}
	}
	
}
