/*
 * Sends goToFirst or goToSecond for the container that still holds Health components in itself or
 * its active children, or bothDead when neither does.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory ("Railgun")]
public class HealthCountCheck : FsmStateAction
{
	public FsmGameObject firstContainer;

	public FsmGameObject secondContainer;

	public FsmEvent goToFirst;

	public FsmEvent goToSecond;

	public FsmEvent bothDead;

	public HealthCountCheck ()
	{
	}

	public override void OnEnter()
	{
		Health[] firstContainerHealths = firstContainer.Value.GetComponentsInChildren<Health>();
		Health[] secondContainerHealths = secondContainer.Value.GetComponentsInChildren<Health>();

		// The first wins whenever it has any Health, however many the second has.
		if (firstContainerHealths.Length > 0)
		{
			Fsm.Event(goToFirst);
		}
		else
		if (secondContainerHealths.Length > 0)
		{
			Fsm.Event(goToSecond);
		}
		else
		{
			Fsm.Event(bothDead);
		}

		Finish();
	}
}
