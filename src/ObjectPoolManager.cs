using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances of prefabs: DestroyPooled deactivates an instance and keeps it, CreatePooled
/// activates a kept one (or instantiates a new one) at the given place; a kept one that was in play
/// before gets Start again, as a new one would (shots and motors set their flight up there). Without a
/// pool in the scene both fall back to Instantiate and Destroy.
/// </summary>
public class ObjectPoolManager : Manager<ObjectPoolManager> {

	private Dictionary<GameObject, Stack<GameObject>> _pools = new Dictionary<GameObject, Stack<GameObject>>();

	private Dictionary<GameObject, GameObject> _prefabOf = new Dictionary<GameObject, GameObject>();

	private HashSet<GameObject> _played = new HashSet<GameObject>();

	public static GameObject CreatePooled(GameObject prefab) {
		return CreatePooled(prefab, prefab.transform.position, prefab.transform.rotation);
	}

	public static GameObject CreatePooled(GameObject prefab, Vector3 position, Quaternion rotation) {
		ObjectPoolManager pool = Instance;
		if (!pool) return (GameObject)Instantiate(prefab, position, rotation);
		return pool.Spawn(prefab, position, rotation);
	}

	public static void DestroyPooled(GameObject go) {
		ObjectPoolManager pool = Instance;
		if (pool && pool._prefabOf.ContainsKey(go)) {
			pool.Despawn(go);
		} else {
			Destroy(go);
		}
	}

	public bool HasPool(GameObject prefab) {
		return _pools.ContainsKey(prefab);
	}

	public void PrewarmPrefab(GameObject prefab, int count) {
		Stack<GameObject> pool = PoolOf(prefab);
		for (int i = 0; i < count; i++) {
			GameObject go = NewInstance(prefab, prefab.transform.position, prefab.transform.rotation);
			go.SetActive(false);
			pool.Push(go);
		}
	}

	private GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation) {
		Stack<GameObject> pool = PoolOf(prefab);
		while (pool.Count > 0) {
			GameObject go = pool.Pop();
			if (!go) continue;
			go.transform.position = position;
			go.transform.rotation = rotation;
			go.SetActive(true);
			if (_played.Contains(go)) go.SendMessage("Start", SendMessageOptions.DontRequireReceiver);
			return go;
		}
		return NewInstance(prefab, position, rotation);
	}

	private void Despawn(GameObject go) {
		if (!go.activeSelf) return;
		go.SetActive(false);
		_played.Add(go);
		PoolOf(_prefabOf[go]).Push(go);
	}

	private GameObject NewInstance(GameObject prefab, Vector3 position, Quaternion rotation) {
		GameObject go = (GameObject)Instantiate(prefab, position, rotation);
		_prefabOf[go] = prefab;
		return go;
	}

	private Stack<GameObject> PoolOf(GameObject prefab) {
		Stack<GameObject> pool;
		if (!_pools.TryGetValue(prefab, out pool)) {
			pool = new Stack<GameObject>();
			_pools[prefab] = pool;
		}
		return pool;
	}
}
