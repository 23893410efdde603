/*
 * Pauses the main timeline through the TimelineManager singleton on entry, then finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[HutongGames.PlayMaker.Tooltip("Pauses the main timeline.")]
[ActionCategory ("Railgun")]
public class PauseTimeline : FsmStateAction
{
	public override void OnEnter()
	{
		Manager<TimelineManager>.Instance.Pause();
		Finish();
	}
}
