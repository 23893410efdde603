/*
 * Starts an action of a timeline event from local time 0, then finishes, or with repeat on keeps
 * restarting it from OnUpdate.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory ("Railgun")]
public class FireTimelineEvent : FsmStateAction
{
	[HutongGames.PlayMaker.Tooltip("The Event")]
	[RequiredField]
	public TimelineEvent timelineEvent;
	
	[RequiredField]
	public FsmInt actionId;

	public FsmBool repeat;

	public FsmFloat loopTime;

	public FsmFloat delayRepetition;

	private float _timeElapsed;
	
	public override void OnEnter()
	{
		timelineEvent.SetLocalTime(0);
		timelineEvent.StartEvent(actionId.Value);
		
		// Starting below zero delays the first repeat: delay 1 and loopTime 2 repeat once more
		// than 3 s pass, then every 2 s.
		_timeElapsed = - delayRepetition.Value;
		
		if (!repeat.Value)
			Finish();
	}
	
	public override void OnUpdate()
	{
		if (repeat.Value)
		{
			_timeElapsed += Time.deltaTime;

			if (_timeElapsed > loopTime.Value)
			{
				timelineEvent.StartEvent(actionId.Value);
				_timeElapsed = 0;
			}
		}
	}
}
