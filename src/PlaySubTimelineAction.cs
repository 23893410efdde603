/*
 * Plays a named subtimeline by driving it from this action's OnUpdate: entry rewinds, resets and
 * sorts it, each frame advances it by the frame time, and the action finishes at its end.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory ("Railgun")]
public class PlaySubTimelineAction : FsmStateAction
{
	/// <summary>
	/// The name of the sub timeline which should be played.
	/// </summary>
	[RequiredField]
	[HutongGames.PlayMaker.Tooltip("The name of the subtimeline")]
	public FsmString subTimelineName;

	protected TimelineManager.Timeline _timeline;

	protected float _time;
	
	public override void OnEnter()
	{
		_timeline = Manager<TimelineManager>.Instance.GetSubTimeline(subTimelineName.Value);
		_timeline.SetTime (0, true);
		Manager<TimelineManager>.Instance.Reset(_timeline);
		_timeline.Running = true;
		_timeline.Sort();
		_time = 0;
	}	

	public override void OnUpdate()
	{		
		// While Running is false, as after PauseSubtimeline, the timeline holds still and the
		// action does not finish.
		if (_timeline != null && _timeline.Running)
		{
			_time += Time.deltaTime;

			_timeline.Update(Time.deltaTime, false);

			if (_timeline.CurrentTime >= _timeline.EndTime)
			{		
				Finish ();
			}			
		}	
	}
	
	public override string ErrorCheck ()
	{			
		if (Manager<TimelineManager>.Instance.GetSubTimeline(subTimelineName.Value) == null)
		{
			return subTimelineName + " is not a valid subtimeline name";
		}
					
		return null;
	}
}
