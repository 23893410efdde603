/*
 * While enabled, waits offset seconds, then spawns a pooled torpedo at the launcher's pose every
 * delay seconds. A spawned GuidedMissle gets the target, and adds the VelocityMeter's velocity to
 * its own so it carries the launcher's motion.
 */
using UnityEngine;
using System.Collections;

public class TorpedoLauncher : MonoBehaviour {
	public GameObject	torpedoPrefab;
	public Transform	target;

	public float		delay = 2f;		
	public float		offset;

	public VelocityMeter velocityMeter;
	
	protected Transform	_transform;
	
	private void Start(){
		_transform = transform;
	}
	
	private void OnEnable(){
		// Disabling stops the loop (OnDisable); re-enabling starts a fresh coroutine.
		StartCoroutine( UpdateRoutine() );
	}

	private void OnDisable(){
		StopAllCoroutines();
	}
	
	IEnumerator UpdateRoutine() {
		yield return new WaitForSeconds( offset );
		while( enabled ){
			GameObject go 		= ObjectPoolManager.CreatePooled( torpedoPrefab, _transform.position, _transform.rotation );
			GuidedMissle	gm	= go.GetComponent<GuidedMissle>();
			if( gm ){
				gm.Target		= target;
				if( velocityMeter ){
					gm.Velocity	= gm.Velocity + velocityMeter.Velocity;
				}
			}
			yield return new WaitForSeconds( delay );
		}
	}
}
