/*
 * Spawns a pooled copy of the prefab at the center of each collider that enters the trigger.
 */
using UnityEngine;

public class InstatinateTrigger : MonoBehaviour 
{
	public GameObject prefab;

	public void OnTriggerEnter(Collider other)
	{
		ObjectPoolManager.CreatePooled(prefab, other.bounds.center, Quaternion.identity);
	}
}
