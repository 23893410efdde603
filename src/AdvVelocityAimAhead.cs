/*
 * Aims at a target moving at constant velocity. Intercept passes the collider centre and measured
 * velocity to CalculateInterceptCourse, which returns the firing velocity that meets the target.
 * Intercept adds that velocity to the shooter, giving a point one second along the aim line, or
 * the shooter position itself when there is no solution.
 */
using UnityEngine;

public class AdvVelocityAimAhead : AimAhead {
	private VelocityMeter	_velocityMeter;

	protected override void Awake(){
		_velocityMeter = this.requireComponent<VelocityMeter>();
	}

	public override Vector3 Intercept( Vector3 shooterPosition, float projectileSpeed ){
		return shooterPosition + CalculateInterceptCourse( ColliderCached.bounds.center, _velocityMeter.Velocity, shooterPosition, projectileSpeed );
	}

	/// <summary>
	/// Solves |k·D + V| = speed for k = 1/time-to-hit, where D is the offset to the target and V
	/// its velocity; k·D + V is then the firing velocity.
	/// </summary>
	public static Vector3 CalculateInterceptCourse( Vector3 aTargetPos, Vector3 aTargetSpeed, Vector3 aInterceptorPos, float aInterceptorSpeed ){
			Vector3 targetToInterceptor = aTargetPos - aInterceptorPos;
	
	        float iSpeedSquared = aInterceptorSpeed * aInterceptorSpeed;
	        float tSpeedSquared = aTargetSpeed.sqrMagnitude;
	        float fDot1 = Vector3.Dot (targetToInterceptor, aTargetSpeed);
	        float targetToInterceptorMag = targetToInterceptor.sqrMagnitude;
	        float discriminant = fDot1 * fDot1 - targetToInterceptorMag * (tSpeedSquared - iSpeedSquared);
	        // Below 0.1 there is no usable intercept; this includes D = 0, where the discriminant
	        // is 0.
	        if( discriminant < 0.1f ){
	        	return Vector3.zero;
	        }

	        float discriminantRoot = Mathf.Sqrt (discriminant);
	        float firstScale = (-fDot1 - discriminantRoot) / targetToInterceptorMag;
	        float secondScale = (-fDot1 + discriminantRoot) / targetToInterceptorMag;

	        if( firstScale < 0.0001f ){
	        	if( secondScale < 0.0001f ){
	        		return Vector3.zero;
	        	}
	        	return secondScale * targetToInterceptor + aTargetSpeed;
	        }

	        if( secondScale < 0.0001f ){
	        	return firstScale * targetToInterceptor + aTargetSpeed;
	        }

	        // When both roots are positive, the larger k (the earlier hit) wins. Example: a still
	        // target 10 units away at speed 5 gives roots -0.5 and 0.5, so the result is 0.5·D,
	        // length 5, hitting in 2 s.
	        if( firstScale < secondScale ){
	        	return secondScale * targetToInterceptor + aTargetSpeed;
	        }

	        return firstScale * targetToInterceptor + aTargetSpeed;
	}
}
