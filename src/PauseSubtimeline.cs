/*
 * Stops the named subtimeline by clearing its Running flag; PlaySubTimelineAction's update then
 * neither advances it nor finishes until Running is set again.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory ("Railgun")]
[HutongGames.PlayMaker.Tooltip("Pauses the main timeline.")]	
public class PauseSubtimeline : FsmStateAction
{
	
	/// <summary>
	/// Name of the subtimeline to be paused.
	/// </summary>
	[HutongGames.PlayMaker.Tooltip("The name of the subtimeline")]
	[RequiredField]
	public FsmString subTimelineName;

	
	public override void OnEnter()
	{
		Manager<TimelineManager>.Instance.GetSubTimeline(subTimelineName.Value).Running = false;
		Finish();
	}
}
