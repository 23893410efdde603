/*
 * Calls ProcessDestroy on the Health of the given object on entry and finishes; the object must
 * carry a Health component.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory ("Railgun")]
	[Tooltip("Kill game object with Health attached")]
	public class KillActorAction : FsmStateAction
	{
		
		[Tooltip("Game object to destroy which has to have Health script attached")]
		[RequiredField]
		public FsmGameObject gameObject;
		
		public KillActorAction ()
		{
		}
		
		public override void OnEnter()
		{
			gameObject.Value.GetComponent<Health>().ProcessDestroy();
			
			Finish();
		}
	}
}
