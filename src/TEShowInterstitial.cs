/*
 * When the event starts, sends a content request message to the assigned requester object, which
 * needs a component with a matching method.
 */
using UnityEngine;
using AmpUnityTimeline;

public class TEShowInterstitial : TimelineEvent 
{
	public GameObject playHavenContentRequester;

	protected override void Awake()
	{
		base.Awake();
	}

	public override void StartEvent(int actionId)
	{
		playHavenContentRequester.SendMessage("RequestPlayHavenContent");
	}

	public override void UpdateTo(int actionId, float localTime)
	{
	}

	public override float GetDuration(int actionId)
	{
		return 0f;
	}
}
