using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maps objects that are hit to their Base and Enemy components, so a hit costs one look-up.
/// </summary>
public class BaseCache : Manager<BaseCache> {

	private Dictionary<GameObject, Base> _bases = new Dictionary<GameObject, Base>();

	private Dictionary<GameObject, Enemy> _enemies = new Dictionary<GameObject, Enemy>();

	public Base GetCached(Collider collider) {
		return GetCached(collider.gameObject);
	}

	public Base GetCached(GameObject go) {
		return Lookup(_bases, go);
	}

	public Enemy GetEnemy(GameObject go) {
		return Lookup(_enemies, go);
	}

	private static T Lookup<T>(Dictionary<GameObject, T> cache, GameObject go) where T : Component {
		T found;
		if (!cache.TryGetValue(go, out found) || !found) {
			found = go.GetComponent<T>();
			cache[go] = found;
		}
		return found;
	}
}
