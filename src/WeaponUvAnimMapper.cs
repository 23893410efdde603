/*
 * Shows the listed renderers only while a UV sheet animation plays after a shot. Each OnShoot
 * enables them and plays the animation once, and the animation's done event hides them again.
 * Start hides them first, then subscribes to both events.
 */
using UnityEngine;
using System.Collections.Generic;
using Race;

public class WeaponUvAnimMapper : MonoBehaviour {

	public Weapon			weapon;
	public UVSheetAnimation	anim;

	public List<MeshRenderer> renderers;

	void Start() {

		OnAnimDone();

		weapon.OnShoot += OnShoot;
		anim.AnimDone += OnAnimDone;
	}

	private void OnDestroy() {
		// Unsubscribe from each object that still exists; either may be destroyed first.
		if(weapon) weapon.OnShoot -= OnShoot;
		if(anim) anim.AnimDone -= OnAnimDone;
	}

	void OnShoot() {
		
		renderers.ForEach(r => r.enabled = true);
				
		anim.PlayOneShoot();
	}

	void OnAnimDone() {

		renderers.ForEach(r => r.enabled = false);
	}
}
