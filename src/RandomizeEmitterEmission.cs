/*
 * Each time the object is enabled, picks a new emission rate uniformly between minEmission and
 * maxEmission; with both left at 0 the rate is 0.
 */
using UnityEngine;

public class RandomizeEmitterEmission : MonoBehaviour {
	
	public float minEmission = 0; // minimum emission rate
	public float maxEmission = 0; // max emission rate
	
	private ParticleSystem _particleSystem;

	void Awake(){

		_particleSystem = GetComponent<ParticleSystem>();

	}
	
	void OnEnable () {
		_particleSystem.emissionRate = Random.Range(minEmission, maxEmission);
	}
}
