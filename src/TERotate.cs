/*
 * Spins this object about the axis of amount, at a rate in degrees per second equal to its length.
 * Update advances the angle once StartEvent has run, while UpdateTo and the editor preview set the
 * elapsed time directly.
 */
using UnityEngine;

public class TERotate : TimelineEvent
{

	public Vector3 amount;
	
	public float duration = 0f;
	
	private Vector3 _axis;
	private float _amount;
	
	private float _time;
	
	private bool _started;
	
	public override void StartEvent (int actionId)
	{
		// Example: amount (0, 90, 0) gives axis (0, 1, 0) at 90 degrees per second, so after 2
		// seconds the local rotation is 180 degrees about y.
		_amount = amount.magnitude;
		_axis = amount.normalized;
		_transform = transform;
		
		_time = 0f;
		_started = true;
	}
	
	public override void EditorUpdate (int actionId, float localTime)
	{
		_transform = transform;
		UpdateTo( actionId , localTime );
		Rotate();
	}
	
	public override void UpdateTo (int actionId, float localTime)
	{
		_time = localTime;
	}
	
	void Update()
	{
		// Until the event starts the object keeps its own rotation.
		if (!_started)
		{
			return;
		}
		_time += Time.deltaTime;
		
		Rotate();
	}
	
	protected void Rotate()
	{
		// The rotation is recomputed from the elapsed time rather than added each frame, so a seek
		// lands on the exact angle and the starting rotation is replaced.
		_transform.localRotation = Quaternion.AngleAxis( _amount * _time , _axis );
	}
	
	public override float GetDuration (int actionId)
	{
		return duration;
	}
}
