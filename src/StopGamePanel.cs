/*
 * Fades in a pause panel and pauses the game when the fade ends. OnEnable fades every child widget
 * from 0 to 1 over tweenTime, independent of time scale. Meanwhile Update lowers AudioListener
 * volume from 1 toward 0 over 90% of that time. A callback just after the fade pauses the game,
 * drops the blocking collider and raises GameStopped. Checkpoint restore, level start, level load,
 * disabling and destroying all kill the sequence, so the callback does not fire.
 */
using Holoville.HOTween;
using UnityEngine;

public class StopGamePanel : MonoBehaviour
{
	public delegate void Handler();

	public float tweenTime;
	public Collider blockingCollider;

	/// <summary>
	/// Starts with an empty delegate, so raising the event needs no null check.
	/// </summary>
	public static event Handler GameStopped = delegate { };

	private TweenVar _tweenVar;
	private Sequence _sequence;
	private float _elapsed;

	private void Awake()
	{
		NotificationManager.Instance.AddListener(OnCheckpoint, NotificationType.OnCheckpointRestored);
		NotificationManager.Instance.AddListener(OnCheckpoint, NotificationType.OnLevelStart);
		NotificationManager.Instance.AddListener(OnCheckpoint, NotificationType.OnLevelLoad);
	}

	private void OnCheckpoint(Notification note)
	{
		if (_sequence != null)
		{
			_sequence.Kill();
		}
	}

	private void OnDestroy()
	{
		if (NotificationManager.HasInstance)
		{
			NotificationManager.Instance.RemoveListener(OnCheckpoint);
		}

		if (_sequence != null)
		{
			_sequence.Kill();
		}
	}

	private void OnEnable()
	{
		_elapsed = 0;
		SetColliderEnabled(false);
		_sequence = new Sequence();
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		foreach (var widget in widgets)
		{
			widget.alpha = 0;
			var tweenParms = new TweenParms().Prop("alpha", 1f).UpdateType(UpdateType.TimeScaleIndependentUpdate);
			Holoville.HOTween.Tweener tween = HOTween.To(widget, tweenTime, tweenParms);
			_sequence.Insert(0, tween);
		}

		_sequence.InsertCallback(tweenTime + 0.01f, () => OnSequenceDone());
		_sequence.Play();

		var buttonColors = GetComponentsInChildren<UIButtonColor>();
		foreach (var btn in buttonColors)
		{
			btn.defaultColor = Color.white;
		}

		_tweenVar = new TweenVar(1f, 0f, tweenTime * 0.9f, EaseType.EaseOutCubic);
	}

	private void OnDisable()
	{
		if (_sequence != null)
		{
			_sequence.Pause();
			_sequence.Kill();
		}
	}

	private void Update()
	{
		_elapsed += Time.deltaTime;
		// For a tweenTime of 1, volume follows the curve for the first 0.9 s; after that, Update
		// no longer changes it.
		if (_elapsed < tweenTime * 0.9f)
		{
			AudioListener.volume = _tweenVar.Update(_elapsed);
		}
	}

	protected void OnSequenceDone()
	{
		PersistentManager<GameStateManager>.Instance.Pause();
		SetColliderEnabled(true);
		GameStopped();
	}

	protected void SetColliderEnabled(bool enabled)
	{
		// The flag is inverted: false enables the blocking collider during the fade, and true
		// disables it once the game is paused.
		if (blockingCollider)
		{
			blockingCollider.enabled = !enabled;
		}
	}
}
