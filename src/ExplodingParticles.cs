/*
 * On Start, sends particleCount particles into the shared system that ParticleManager keeps for
 * particleSystemPrefab. Each particle starts within emitSphereRadius of this object and moves in a
 * random direction at a speed between minVelocity and maxVelocity.
 */
using UnityEngine;

public class ExplodingParticles : MonoBehaviour
{
	public GameObject particleSystemPrefab;

	public float minVelocity;
	public float maxVelocity;
	public float emitSphereRadius;
	public int particleCount;
	
	private Transform _transform;
	
	void Awake()
	{
		_transform = transform;
	}
	
	void Start()
	{
		Emit();
	}
	
	public void Emit()
	{
		for(int i = 0; i < particleCount; ++i)
		{
			GlobalParticleSystem.Particle p = new GlobalParticleSystem.Particle();
			p.position = _transform.position + Random.insideUnitSphere * emitSphereRadius;
			
			p.velocity = Random.Range(minVelocity, maxVelocity) * Random.onUnitSphere;

			Manager<ParticleManager>.Instance.GetSystem(particleSystemPrefab).EmitParticle(p);
		}
	}
}
