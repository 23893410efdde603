/*
 * Feeds single particles into the ParticleSystem on this object, each with the system's own start
 * size, lifetime and colour. Emit(position) leaves the velocity at zero, and LateUpdate emits at
 * most one queued particle per frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GlobalParticleSystem : MonoBehaviour
{
	public struct Particle 
	{
		public Vector3 position;
		public Vector3 velocity;
	}
	
	private ParticleSystem _system;
	
	private Queue<Particle> _emitQueue = new Queue<Particle>();
	
	void Awake()
	{
		_system = GetComponent<ParticleSystem>();
	}
	
	public void Emit(Vector3 position, Vector3 velocity)
	{
		Particle p = new Particle();
		p.position = position;
		p.velocity = velocity;
		EmitParticle(p);
	}
	
	public void Emit(Vector3 position)
	{
		Particle p = new Particle();
		p.position = position;
		EmitParticle(p);
	}
	
	void LateUpdate()
	{
		if(_emitQueue.Count > 0)
		{
			Particle p = _emitQueue.Dequeue();
			EmitParticle(p);
		}
	}
	
	public void EmitParticle(Particle p)
	{
		// Does not go through the queue; it emits right away.
		_system.Emit(p.position, p.velocity, _system.startSize, _system.startLifetime, _system.startColor);
	}
}
