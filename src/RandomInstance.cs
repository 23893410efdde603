using UnityEngine;

/// <summary>
/// At Start (after every Awake, so listeners added there hear it) spawns one prefab picked at random
/// from prefabs as a child at its place, and raises InstanceCreated with it. The child stays, and is
/// pooled along with its parent.
/// </summary>
public class RandomInstance : MonoBehaviour {

	public delegate void InstanceCreatedHandler(GameObject go);

	public event InstanceCreatedHandler InstanceCreated = delegate {};

	public GameObject[] prefabs;

	void Start() {
		GameObject go = (GameObject)Instantiate(prefabs[Random.Range(0, prefabs.Length)], transform.position, transform.rotation);
		go.transform.parent = transform;
		InstanceCreated(go);
	}
}
