/*
 * Jitters this object's local rotation every frame between a START action and a STOP action, then
 * restores the rotation it had when shaking began.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AmpUnityTimeline;

public class TEShake : TimelineEvent 
{
	public enum Action
	{
		START,
		STOP
	}

	public Vector3 amount;

	private bool _shaking;

	public override void StartEvent(int actionId)
	{
		if (actionId == (int)Action.START)
		{
			// START sets the flag the coroutine loop checks each frame; a later STOP clears it,
			// ending the loop and restoring the rotation.
			_shaking = true;
			StartCoroutine(ShakeCrt());
		}
		else
		{
			_shaking = false;
		}
	}

	public override void EditorUpdate(int actionId, float localTime)
	{
	}

	public override void EditorStartEvent(int actionId)
	{
	}

	public override void UpdateTo(int actionId, float localTime)
	{
	}

	public override float GetDuration(int actionId)
	{
		return 0f;
	}

	private IEnumerator ShakeCrt()
	{
		Quaternion startRotation = _transform.localRotation;
		while (_shaking)
		{
			// Offsets the quaternion's x, y and z directly by up to a fifth of amount on each axis
			// while keeping w; for example amount.x of 0.5 moves x by up to 0.1.
			_transform.localRotation = new Quaternion(startRotation.x + Random.Range(-amount.x, amount.x) * 0.2f, startRotation.y + Random.Range(-amount.y, amount.y) * 0.2f, startRotation.z + Random.Range(-amount.z, amount.z) * 0.2f, startRotation.w);
			yield return null;
		}
		_transform.localRotation = startRotation;
	}

	public override Dictionary<int, string> Actions
	{
		get
		{
			return new Dictionary<int, string>
			{
				{ (int)Action.START, "Start Shake" },
				{ (int)Action.STOP, "Stop Shake" }
			};
		}
	}

	public override string GetName(int actionid)
	{
		return name + ": " + Actions[actionid];
	}
}
