/*
 * Fires fans of guided torpedoes at a fixed target transform. With autoFire on, Update calls Shoot
 * each time more than delayBetweenShots has passed. Shoot spawns shotsNumber pooled torpedoes,
 * each yawed off the launcher forward before spawning.
 */
using UnityEngine;

public class SwarmTorpedoLauncher : Weapon
{
	public GameObject torpedoPrefab;
	public Transform target;
	public float delayBetweenShots = 0.5f;
	public float shotsNumber = 5;
	public bool autoFire = true;
	public float disegageMagnitude = 1500;
	public float angleBetweenSwarmShots = 10f;
	
	protected float _timeToShotElapsed;
	
	// Use this for initialization
	protected override void Start ()
	{
		base.Start ();
		VelocityMeter = GetComponent<VelocityMeter>();
	}
	
	void Update ()
	{
		_timeToShotElapsed += Time.deltaTime;
		if (_timeToShotElapsed > delayBetweenShots && autoFire) 
		{
			Shoot ();
			_timeToShotElapsed = 0f;
		}
	}
	
	public override void Shoot ()
	{
		Vector3 initialAngles = _transform.localEulerAngles;
		
		for(int i = 0; i < shotsNumber; i++)
		{
			// (i+1)/2 is integer division, so with angleBetweenSwarmShots 10 the yaws for i = 0..4
			// are 0, +10, -10, +20, -20 degrees.
			_transform.Rotate(new Vector3(0, Mathf.Ceil((i+1)/2)*angleBetweenSwarmShots*Mathf.Pow(-1, (i+1)), 0));
			GameObject torpedo = ObjectPoolManager.CreatePooled (torpedoPrefab, _transform.position, _transform.rotation);
			// Restoring the rotation keeps each offset relative to the original heading instead of
			// accumulating.
			_transform.localEulerAngles = initialAngles;
			
			GuidedMissle gm = torpedo.GetComponent<GuidedMissle> ();
			
			if (gm != null) 
			{
				// Without a VelocityMeter only the disengage push is applied.
				Vector3 vmVelocity = VelocityMeter != null ? VelocityMeter.Speed*_transform.forward : Vector3.zero;
				gm.Velocity = vmVelocity + disegageMagnitude * _transform.forward.normalized;
				
				if (gm) 
				{
					gm.Target = target;
				}
			}
		}
	}
	
	public override GameObject GetBulletPrefab ()
	{
		return torpedoPrefab;
	}
}
