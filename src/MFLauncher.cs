/*
 * Fires a staggered volley of guided torpedoes at the Player-tagged object. Each Shoot call runs
 * its own coroutine that spawns one pooled torpedo per shootFrom transform, pausing
 * delayBetweenShots between them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MFLauncher : Weapon
{
	public GameObject torpedoPrefab;

	public List<Transform> shootFrom;
	public float delayBetweenShots = 0.5f;
	public float disegageMagnitude = 1500;

	protected float _timeToShotElapsed;
	protected Transform _playerTransform;

	
	// Use this for initialization
	protected override void Start ()
	{
		base.Start ();

		// Start must run before the first volley, because every torpedo takes its target from this
		// lookup.
		_playerTransform = GameObject.FindGameObjectWithTag ("Player").transform;
	}
	
	public override void Shoot ()
	{
		StartCoroutine (ShootCRT ());
	}
	
	private IEnumerator ShootCRT ()
	{
		foreach (var shootTr in shootFrom) {

			GameObject go = ObjectPoolManager.CreatePooled (torpedoPrefab, shootTr.position, shootTr.rotation);
			GuidedMissle gm = go.GetComponent<GuidedMissle> ();

			if (gm) 
			{
				// Launch speed comes from disegageMagnitude alone; the carrier's velocity is not
				// added.
				gm.Velocity = disegageMagnitude * shootTr.forward;
				gm.Target = _playerTransform;
			}

			yield return new WaitForSeconds(delayBetweenShots);
		}
	}

	public override GameObject GetBulletPrefab ()
	{
		return torpedoPrefab;
	}
}
