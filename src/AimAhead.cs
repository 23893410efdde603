/*
 * Base aim-ahead: the target's collider bounds centre, ignoring shooter and speed.
 */
using UnityEngine;

public class AimAhead : Base {
	public virtual Vector3 Intercept( Vector3 shooterPosition, float projectileSpeed ){
		return ColliderCached.bounds.center;
	}
}
