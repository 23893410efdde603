using UnityEngine;
using System.Collections.Generic;
using Race;

public class WeaponUvAnimMapper : MonoBehaviour {

	public Weapon			weapon;
	public UVSheetAnimation	anim;

	public List<MeshRenderer> renderers;

	void Start() {

		// Renderers are hidden until the first shot.
		OnAnimDone();

		weapon.OnShoot += OnShoot;
		anim.AnimDone += OnAnimDone;
	}

	private void OnDestroy() {
		// Unsubscribe only while both objects still exist; either may be destroyed first.
		if(weapon && anim) {
			weapon.OnShoot -= OnShoot;
			anim.AnimDone -= OnAnimDone;
		}
	}

	void OnShoot() {
		
		renderers.ForEach(r => r.enabled = true);
				
		anim.PlayOneShoot();
	}

	void OnAnimDone() {

		renderers.ForEach(r => r.enabled = false);
	}
}
