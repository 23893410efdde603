/*
 * Predicts where the target will be when a projectile arrives by repeated refinement. Each pass
 * turns the distance to the last guess into a flight time, then moves the collider centre along
 * the measured velocity, and optionally acceleration, for that time.
 */
using UnityEngine;

public class VelocityAimAhead : AimAhead {
	public bool useAcceleration;
	public int iterations = 2;
	
	private VelocityMeter _velocityMeter;

	protected override void Awake(){
		_velocityMeter = this.requireComponent<VelocityMeter>();
	}

	public override Vector3 Intercept( Vector3 shooterPosition, float projectileSpeed ){
		float seconds = 0f;
		Vector3 center = ColliderCached.bounds.center;
		
		// Example: 100 units at speed 50 gives 2 s, and velocity (5,0,0) shifts the guess 10
		// units; the next pass re-times from that guess. Zero iterations returns the current
		// centre.
		for( int i = 0; i < iterations; i++ ){
			seconds = Vector3.Distance( center, shooterPosition ) / projectileSpeed;

			center = ColliderCached.bounds.center + _velocityMeter.Velocity * seconds + ( useAcceleration ? _velocityMeter.Acceleration * seconds * seconds * 0.5f : Vector3.zero );
		}

		return center;
	}
}
