/*
 * When Health raises its agony event, rolls this object by a random angle while a TweenVar drives
 * a speed. Each Update that speed both pitches the object and pushes it along its tilted up axis.
 * The run ends when the roll tween completes or when a checkpoint restore kills it.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ExplodeRotation : Base
{   
	public float maxPitch = 45f;

	public float minDuration;
	public float maxDuration;
	public float minPullSpeed;
	public float maxPullSpeed;
	public float minRotation;
	public float maxRotation;

	protected float          _tweenTime;
	protected bool           _running;
	protected float          _speed;
	
	protected TweenVar       _tweenVar;
	protected Tweener        _tween;
	
	protected override void Awake()
	{
		base.Awake();
		GetComponent<Health>().AgonyEvent += OnAgony;
		NotificationManager.Instance.AddListener(OnCheckpoint, NotificationType.OnCheckpointRestored);
	}

	void OnCheckpoint(Notification note)
	{
		if(_tween != null && _running == true)
		{
			_running = false;
			_tween.Kill();
		}
	}
	
	protected override void Start()
	{
		base.Start();
		
		_running = false;
	}

	void OnAgony()
	{
		float dur = UnityEngine.Random.Range(minDuration, maxDuration);
		// Random.Range(-1, 1) on ints returns -1 or 0, and Mathf.Sign(0) is 1, so the roll goes
		// either way with equal odds.
		float distortion = UnityEngine.Random.Range(minRotation, maxRotation) * Mathf.Sign(UnityEngine.Random.Range(-1, 1));
		
		_tween = HOTween.To(TransformCached, dur, new TweenParms().Prop("localRotation", new Vector3(0, 0, distortion), true).Ease(EaseType.EaseOutCubic).OnComplete(delegate{_running = false;}) );
		
		_running = true;
		_speed = UnityEngine.Random.Range(minPullSpeed, maxPullSpeed) * Mathf.Sign(UnityEngine.Random.Range(-1, 1));
		
		EaseType easetype = EaseType.EaseOutExpo;
		switch(UnityEngine.Random.Range(0, 3))
		{
		case 0: 
			easetype = EaseType.EaseInOutBounce;
			break;
		case 1:
			easetype = EaseType.EaseInOutBack;
			break;
		case 2:
			easetype = EaseType.EaseOutSine;
			break;
		}
		
		
		// The speed eases from a quarter of _speed up to _speed over the roll duration.
		_tweenVar = new TweenVar(0.25f * _speed, _speed, dur, easetype);
		_tweenTime = 0f;
	}
	
	void Update()
	{
		if(_running == true)
		{
			// TweenVar.Update takes the time since the agony began, not this frame's step.
			_tweenTime += Time.deltaTime;
			_tweenVar.Update(_tweenTime);
			
			Vector3 tilt = TransformCached.localRotation.eulerAngles;
			// value / _speed goes from 0.25 to 1, so the pitch rises from a quarter of maxPitch to
			// maxPitch; Mathf.Lerp clamps the ratio.
			tilt.x = Mathf.Lerp(0f, maxPitch, _tweenVar.value / _speed);
			Quaternion p = Quaternion.Euler(tilt);
			
			TransformCached.localRotation =  p;
			TransformCached.localPosition += 
				_tweenVar.value * 
					Time.deltaTime * (
					                  p * 
					                  Vector3.up);
		}
	}
}
