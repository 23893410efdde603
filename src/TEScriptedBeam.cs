/*
 * Plays a scripted beam shot at whatToDestroy when its timeline event starts. The line renderer,
 * muzzle and hit effect switch on at once. After hitDuration an explosion spawns and a pooled
 * replacement object is placed over the target, and after hideAfter more seconds the target and
 * this object are hidden. The replacement is created once in Awake and kept hidden until a shot.
 * Checkpoint notifications keep it consistent: registration records its visibility in
 * _destroEnable, and restore runs Reset, which applies that record and returns the beam to idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AmpUnityTimeline;

public class TEScriptedBeam : TimelineEvent 
{
	/// <summary>
	/// Names of child transforms looked up in Awake; either may be absent, and Reset and StartEvent
	/// then skip that effect.
	/// </summary>
	private const string MUZZLE = "Muzzle";
	private const string HITFX = "HitFx";

	public float hitDuration;

	public GameObject explosionPrefab;

	public GameObject destroPrefab;

	public GameObject whatToDestroy;

	public float hideAfter;

	public bool animateBeam;

	private TiledLineRenderer _tlRenderer;

	private GameObject _muzzle;

	private GameObject _hitFx;

	/// <summary>
	/// Created once from destroPrefab at the target's pose and reused by every shot; it exists only
	/// when destroPrefab is set, which each use checks first.
	/// </summary>
	private GameObject _destroInstance;

	/// <summary>
	/// Replacement visibility recorded at the last checkpoint registration; false until the first
	/// registration.
	/// </summary>
	private bool _destroEnable;

	protected override void Awake()
	{
		base.Awake();
		_tlRenderer = GetComponent<TiledLineRenderer>();
		Transform muzzle = _transform.FindChild(MUZZLE);
		if (muzzle)
		{
			_muzzle = muzzle.gameObject;
		}
		Transform hitFx = _transform.FindChild(HITFX);
		if (hitFx)
		{
			_hitFx = hitFx.gameObject;
		}
		if (destroPrefab)
		{
			// Reads whatToDestroy's pose, so whatToDestroy must be assigned whenever destroPrefab
			// is.
			_destroInstance = ObjectPoolManager.CreatePooled(destroPrefab, whatToDestroy.transform.position, whatToDestroy.transform.rotation);
			_destroInstance.SetActive(false);
		}
		// Runs before the listeners are added, so the beam starts idle with the replacement
		// hidden.
		Reset();
		NotificationManager.Instance.AddListener(OnRegister, NotificationType.OnCheckpointRegistered);
		NotificationManager.Instance.AddListener(OnCheckpoint, NotificationType.OnCheckpointRestored);
	}

	private void OnCheckpoint(Notification note)
	{
		Reset();
	}

	private void OnRegister(Notification note)
	{
		if (destroPrefab)
		{
			if (_destroInstance.activeInHierarchy)
			{
				_destroEnable = true;
			}
			else
			{
				_destroEnable = false;
			}
		}
	}

	private void OnDestroy()
	{
		if (NotificationManager.HasInstance)
		{
			NotificationManager.Instance.RemoveListener(OnRegister);
			NotificationManager.Instance.RemoveListener(OnCheckpoint);
		}
	}

	protected void Reset()
	{
		if (destroPrefab)
		{
			// Before any checkpoint is registered _destroEnable is false, so the replacement
			// starts hidden. A hit undone this way brings the hidden target back.
			if (!_destroEnable && _destroInstance.activeSelf && whatToDestroy)
			{
				whatToDestroy.SetActive(true);
			}
			_destroInstance.SetActive(_destroEnable);
		}
		_tlRenderer.enabled = false;
		if (_muzzle)
		{
			_muzzle.SetActive(false);
		}
		if (_hitFx)
		{
			_hitFx.SetActive(false);
		}
		// Re-activates this object, which Explode deactivates at the end of a shot, so the beam
		// can fire again after a restore.
		base.gameObject.SetActive(true);
	}

	public override void StartEvent(int actionId)
	{
		_tlRenderer.enabled = true;
		if (_muzzle)
		{
			_muzzle.SetActive(true);
		}
		if (_hitFx)
		{
			_hitFx.transform.position = whatToDestroy.transform.position;
			_hitFx.SetActive(true);
		}
		// Both coroutines count hitDuration from this call, so the beam tracks the target until
		// the moment the explosion appears.
		StartCoroutine(Explode());
		if (animateBeam)
		{
			StartCoroutine(AnimateBeam());
		}
	}

	private IEnumerator Explode()
	{
		yield return new WaitForSeconds(hitDuration);
		if (explosionPrefab)
		{
			ObjectPoolManager.CreatePooled(explosionPrefab, whatToDestroy.transform.position, whatToDestroy.transform.rotation);
		}
		if (destroPrefab)
		{
			_destroInstance.SetActive(true);
			Transform destroTransform = _destroInstance.transform;
			Transform destructableTransform = whatToDestroy.transform;
			destroTransform.position = destructableTransform.position;
			destroTransform.rotation = destructableTransform.rotation;
		}
		// Example: hitDuration 1 and hideAfter 0.5 hide the target and the beam 1.5 seconds after
		// StartEvent.
		yield return new WaitForSeconds(hideAfter);
		if (whatToDestroy)
		{
			whatToDestroy.SetActive(false);
		}
		gameObject.SetActive(false);
	}

	private IEnumerator AnimateBeam()
	{
		float elapsed = 0f;
		Transform startTrans = transform;
		Transform endTrans = whatToDestroy.transform;
		Transform hitTrans = _hitFx.transform;
		while (elapsed < hitDuration)
		{
			// Re-reads both ends every frame so the beam and hit effect follow a moving shooter or
			// target.
			_tlRenderer.start = startTrans.position;
			_tlRenderer.end = endTrans.position;
			hitTrans.position = endTrans.position;
			elapsed += Time.deltaTime;
			yield return null;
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

	/// <summary>
	/// Reports no duration; the visible shot still lasts hitDuration plus hideAfter through the
	/// coroutines.
	/// </summary>
	public override float GetDuration(int actionId)
	{
		return 0f;
	}
}
