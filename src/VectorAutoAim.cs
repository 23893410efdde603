using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Picks the enemy closest in angle to the crosshair, rescanning every coroutineDelay seconds, with
/// a cone width set by difficulty.
/// </summary>
public class VectorAutoAim : AimController
{
	// If enemy is behind obstacle he cannot be selected
	public LayerMask lineCastMask;

	public VelocityMeter velocityMeter;

	public LayerMask enemyLayerMask;
	
	// Angle ( distance from the crosshair center) to aim at the targets
	public float aimAngleEasy = 23f;
	public float aimAngleNormal = 22f;
	public float aimAngleHard = 19f;
	public float aimAngleNightmare = 10f;

	public float targetAngleBoost = 1f;

	// How often the aim should be re-scanned
	public float coroutineDelay = 0.1f;
	
	public float viewDistance = 2000;

	private Enemy _currentTarget;
	private bool _freezeTarget;

	private Transform _cameraTransform;
		
	public float aimOffset = 10f;
	
	// Distance to use to calculate aim offset
	public float distance = 8f;
	public float aimRadius = 11f;

	private float _aimAngle;

	protected override void Start ()
	{
		base.Start ();
		// Lock notifications freeze the selection so the missile lock keeps its target.
		NotificationManager.Instance.AddListener (OnDeath, NotificationType.OnDeath);
		NotificationManager.Instance.AddListener (OnLockOn, NotificationType.OnLockStart);
		NotificationManager.Instance.AddListener (OnLockEnd, NotificationType.OnLockCancelled);
		NotificationManager.Instance.AddListener (OnLockEnd, NotificationType.OnLockEnd);
		NotificationManager.Instance.AddListener (OnCameraChange, NotificationType.OnCameraChange);
		NotificationManager.Instance.AddListener (OnDifficultyChange, NotificationType.OnDifficultyChange);

		_freezeTarget = false;
		// Camera.main must exist at Start; later camera changes arrive through OnCameraChange.
		_cameraTransform = Camera.main.transform;

		SetAimAngle ();
		// Must run after SetAimAngle, because the dot radius scales with the chosen angle. For
		// example, 11 * 22 gives 242.
		AimSpriteRadius ();
		StartCoroutine (AimCoroutine ());
	}

	private void OnDestroy()
	{
		if (NotificationManager.HasInstance) 
		{
			NotificationManager.Instance.RemoveListener (OnDeath);
			NotificationManager.Instance.RemoveListener (OnLockOn);
			NotificationManager.Instance.RemoveListener (OnLockEnd);
			NotificationManager.Instance.RemoveListener (OnCameraChange);			
			NotificationManager.Instance.RemoveListener (OnDifficultyChange);
		}
	}
	
	// Set aim angle in degrees
	protected void SetAimAngle()
	{
		// A difficulty value not listed here leaves the previous angle in place.
		switch (PersistentManager<GameStateManager>.Instance.DifficultyLevel) 
		{
		case Difficulty.EASY:
			_aimAngle = aimAngleEasy;
			break;
		case Difficulty.HARD:
			_aimAngle = aimAngleHard;
			break;
		case Difficulty.NORMAL:
			_aimAngle = aimAngleNormal;
			break;
		case Difficulty.NIGHTMARE:
			_aimAngle = aimAngleNightmare;
			break;
		}
	}

	protected void OnDifficultyChange(Notification note)
	{
		// Only the angle is updated here; the aiming dot radius set at Start stays the same.
		SetAimAngle ();
	}

	public void OnLockOn(Notification note)
	{
		_freezeTarget = true;
	}

	public void OnLockEnd(Notification note)
	{
		_freezeTarget = false;
	}

	public void OnCameraChange(Notification note)
	{
		// UserInfo must be a GameObject holding the new camera.
		_cameraTransform = ((GameObject)note.UserInfo).transform;
	}

	public override Base Target 
	{
		get 
		{
			return _currentTarget;
		}
	}

	void LateUpdate() 
	{
		//Unselect in case of setting this active was not detected (if the object wasn't returned from pool)
		if(_currentTarget && !_currentTarget.gameObject.activeInHierarchy  )
		{
			// This catches targets disabled by pooling without a death notice.
			setTarget(null);
		}
	}

	// Semi-coroutine for frequency-check
	public IEnumerator AimCoroutine () 
	{
		while( true )
		{
			// Aim is frozen and we have valid target - do not process inner paths
			if(_freezeTarget && _currentTarget != null && _currentTarget.IsVisible())
			{
				yield return new WaitForSeconds(coroutineDelay);
				continue;
			}

			// Iterate over all colliders in the scene
			Collider[] colliders = Physics.OverlapSphere (_transform.position + _transform.forward*distance*aimOffset, viewDistance, enemyLayerMask);
			foreach (Collider col in colliders)
			{
				// Find the most suitable
				CheckCollider(col);
			}
		
			// wait for next scan
			yield return new WaitForSeconds(coroutineDelay);
		}
	}

	// Check validity of aimed object 
	protected void CheckCollider(Collider other)
	{
		Enemy targetedCandidate = Manager<BaseCache>.Instance.GetEnemy( other.gameObject );
		bool isCurrent = targetedCandidate == _currentTarget;

		if (targetedCandidate != null && targetedCandidate.IsVisible ()) 
		{
			// Aiming is supplied by entity gfx, may not correspond with entity transform - get collider center
			Vector3 position = other.bounds.center;

			// Get angle between camera forward and the object
			float angle = getAngle (position);

			// increase priority for currently selected object
			if (isCurrent)
			{
				// The current target looks targetAngleBoost degrees closer, which keeps the choice
				// from flickering between close candidates; past the cone of the difficulty it is
				// still dropped.
				angle = Mathf.Clamp(angle - targetAngleBoost, 0, _aimAngle);
			}

			// check if is the most suitable
			if ( angle < _aimAngle && angle >= 0 ) 
			{ 	
				// new possible target has been found - check if some target is assgined and if locking is disabled
				if ( _currentTarget == null || !_freezeTarget )
				{
					// If another target is assigned - check if the assigned target should be change
					if( !isCurrent && _currentTarget )
					{
						float currAngle = getAngle (_currentTarget.ColliderCached.bounds.center);

						// A rival must beat the current target by more than the boost. With a
						// boost of 1, 9.5 beats a current of 11, but 10.5 does not.
						if( currAngle - targetAngleBoost > angle )
						{
							setTarget(targetedCandidate);
						}
					}
					else
					{
						// no target assigned - assign the new target
						setTarget(targetedCandidate);
					}
				}

				// current object was the most suitable and aiming is frozen - nothing to do
				return; 
			}
		}

		// current object is no longer a candidate to be targeted 
		if ( targetedCandidate == _currentTarget ) 
		{
			setTarget(null);
		}
	}
	
	public void OnDeath(Notification note)
	{
		GameObject invoker = note.UserInfo as GameObject;

		if (invoker && _currentTarget && invoker == _currentTarget.gameObject )
		{
			setTarget(null);
		}
	}

	// Set targeted object and send notification about target change
	protected void setTarget(Enemy enemy)
	{
		if (enemy) 
		{
			if(enemy != _currentTarget)
			{
				// The notification is sent only on a real change, so reassigning the same enemy
				// stays silent.
				NotificationManager.Instance.SendNotification(NotificationType.OnTargetAquired, enemy.gameObject);
			}

			_currentTarget = enemy;
		}
		else
		{		
			_currentTarget = null;
			// A loss notification is sent even if no target was set before.
			NotificationManager.Instance.SendNotification(NotificationType.OnTargetLost);
		}
	}
	
	// get angle between forward camera vector and direction to the object
	protected float getAngle(Vector3 position)
	{
		// Both vectors start from the point aimOffset*distance ahead of this object: one runs from
		// the camera to that point, the other from that point to the target.
		return Vector3.Angle (_transform.position + _transform.forward * aimOffset * distance -  _cameraTransform.position, position - _transform.position - _transform.forward * aimOffset* distance);
	}

	protected void AimSpriteRadius ()
	{
		//get main camera's aim sprite
		AimingDot aimDot = Manager<AimingDot>.Instance;
		aimDot.Initialize (aimRadius*_aimAngle);
	}

	/// <summary>
	/// Converts degrees to radians before taking the tangent; 45 gives about 1.
	/// </summary>
	protected float Tangens( float degree )
	{
		float rads = degree*Mathf.PI/180.0f;
		
		return Mathf.Tan (rads);
	}
}
