using UnityEngine;
using HutongGames.PlayMaker;

[HutongGames.PlayMaker.Tooltip("Resets the main timeline.")]
[ActionCategory ("Railgun")]
public class ResetSubtimeline : FsmStateAction
{
	/// <summary>
	/// The name of the sub timeline which should be reset.
	/// </summary>
	[RequiredField]
	[HutongGames.PlayMaker.Tooltip("The name of the subtimeline")]
	public FsmString subTimelineName;
	
	public override void OnEnter()
	{
		// Only rewinds to zero; its running state stays as it was.
		Manager<TimelineManager>.Instance.GetSubTimeline(subTimelineName.Value).SetTime(0, true);
		Finish();
	}
}
