using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out one shared GlobalParticleSystem per particle prefab, created on first request.
/// </summary>
public class ParticleManager : Manager<ParticleManager> {

	private Dictionary<GameObject, GlobalParticleSystem> _systems = new Dictionary<GameObject, GlobalParticleSystem>();

	public GlobalParticleSystem GetSystem(GameObject prefab) {
		GlobalParticleSystem system;
		if (!_systems.TryGetValue(prefab, out system) || !system) {
			GameObject go = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
			go.transform.parent = transform;
			system = go.GetComponent<GlobalParticleSystem>();
			_systems[prefab] = system;
		}
		return system;
	}
}
