/*
 * Sends one event of a state machine when the timeline event starts, offering each of the
 * machine's events as an action keyed by its index in FsmEvents.
 */
using UnityEngine;
using System.Collections.Generic;
using AmpUnityTimeline;

public class TESendFSMEvent : TimelineEvent 
{
	public PlayMakerFSM fsm;

	protected override void Start()
	{
		base.Start();
		if (!fsm)
		{
			// Falls back to a machine on the same object when none is assigned in the inspector.
			fsm = GetComponent<PlayMakerFSM>();
		}
	}

	public override void StartEvent(int actionId)
	{
		fsm.SendEvent(Actions[actionId]);
	}

	public override void UpdateTo(int actionId, float localTime)
	{
	}

	public override float GetDuration(int actionId)
	{
		return 0f;
	}

	public override Dictionary<int, string> Actions
	{
		get
		{
			Dictionary<int, string> actions = new Dictionary<int, string>();
			for (int i = 0; i < fsm.FsmEvents.Length; i++)
			{
				actions[i] = fsm.FsmEvents[i].Name;
			}
			return actions;
		}
	}

	public override string GetName(int actionid)
	{
		return "FSM: " + Actions[actionid];
	}
}
