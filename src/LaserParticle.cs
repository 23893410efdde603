/*
 * Lays a fixed set of legacy emitter particles in a straight line from start to end, recomputed
 * every frame so the beam follows this object's transform. Start turns off automatic emission and
 * emits zigs particles once; DrawParticles then rewrites their positions and assigns the array
 * back to the emitter.
 */
using UnityEngine;

public class LaserParticle : MonoBehaviour {
	public Vector3 start;
	public Vector3 end;
    public int zigs = 100;
    public float scale=1f;
	
	private float oneOverZigs;
	private Particle[] particles; 
	
	private Transform _transform;

	// Use this for initialization
	void Start () {
		oneOverZigs = 1f / zigs;
		
		GetComponent<ParticleEmitter>().emit=false;
        GetComponent<ParticleEmitter>().Emit(zigs);
		particles = GetComponent<ParticleEmitter>().particles;

		_transform = transform;
		DrawParticles();
	}
	
	void Update () {
		DrawParticles();
	}
	
	void DrawParticles () {
		for(int i=0; i<particles.Length; i++){
			Vector3 tStart = _transform.TransformPoint(start);
			Vector3 tEnd = _transform.TransformPoint(end);
			
			// The step is 1/zigs, so with 100 zigs and 100 particles the last one sits at t =
			// 0.99, just short of end.
			Vector3 position = Vector3.Lerp(tStart, tEnd, oneOverZigs * i);
			particles[i].position = position;
			
            particles[i].color = Color.white;
			particles[i].energy = 1f;
		}
		
			
		GetComponent<ParticleEmitter>().particles = particles;
	}


	
}
