/*
 * Fires on demand: Shoot spawns a pooled shot at the gun's pose and gives any GuidedMissle on it
 * the gun's target.
 */
using UnityEngine;

public class YamatoGun : MonoBehaviour {
	public GameObject	yamatoShotPrefab;
	public Transform	target;
	
	protected Transform	_transform;

	private void Start(){
		_transform = transform;
	}

	public void Shoot() {
		// A call made before Start has run fires nothing.
		if( _transform == null ){
			return;
		}

		GameObject go = ObjectPoolManager.CreatePooled( yamatoShotPrefab, _transform.position, _transform.rotation );
		GuidedMissle	gm	= go.GetComponent<GuidedMissle> ();
		if( gm ){
			gm.Target = target;
		}
	}
}
