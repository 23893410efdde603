/*
 * Extends Explosion with a randomly timed blast. Each enable picks apogeeAfter between minApogee
 * and maxApogee, resets the post effects and turns the pre effects on. The first frame past
 * apogeeAfter - explodeBefore swaps the pre effects for the post effects and bursts, and turns the
 * light on at ULTRA quality only.
 */
using UnityEngine;

public class FighterDeathExplosion : Explosion
{
	public float minApogee;
	public float maxApogee;
	public float explodeBefore = 0.1f;
		
	public ParticleSystem[] preEffects;
	public ParticleSystem[] postEffects;
	public BurstParticles[] postBursts;
	
	public GameObject explosionLight;
	
	private bool _exploDone = false;
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		// Set after base.OnEnable but before any Update, which reads it; for example, apogee 1.2
		// with explodeBefore 0.1 triggers once the elapsed time passes 1.1.
		apogeeAfter = UnityEngine.Random.Range(minApogee, maxApogee);
		
		foreach(ParticleSystem pe in postEffects)
		{
			pe.Stop();
			pe.Clear();
		}
		
		if (explosionLight != null)
			explosionLight.SetActive(false);
		
		foreach(ParticleSystem pe in preEffects)
		{
			pe.enableEmission = true;
		}
		
		_exploDone = false;
	}
	
	protected override void Update()
	{
		base.Update();
		
		if(TimeElapsed > (apogeeAfter - explodeBefore) && _exploDone == false)
		{
			foreach(ParticleSystem pe in preEffects)
			{
				pe.enableEmission = false;
			}
			
			foreach(ParticleSystem pe in postEffects)
			{
				pe.Stop();
				pe.Clear();
				pe.Play();
			}
			
			if((explosionLight != null) && (QualityManager.Level == QualityManager.QualityLevel.ULTRA))
			{
				explosionLight.SetActive(true);
			}
			
			foreach(BurstParticles bp in postBursts)
			{
				bp.StartBurst();
			}
			
			_exploDone = true;
		}
	}

	void OnDisable()
	{
		foreach(ParticleSystem pe in postEffects)
		{
			pe.Stop();
		}

		if (explosionLight != null)
			explosionLight.SetActive(false);
	}
}
