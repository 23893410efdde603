/*
 * On wake, if enabled, swaps itself for a pooled prefab instance with the same parent, position
 * and rotation, asks it to recalculate GUIDs, then destroys itself.
 */
using UnityEngine;

[AddComponentMenu("Prefabs/Link Prefab")]
public class LinkPrefab : MonoBehaviour 
{
	public GameObject prefab;

	void Awake()
	{
		if(enabled)
		{
			GameObject o = ObjectPoolManager.CreatePooled(prefab);
			o.transform.parent = transform.parent;
			o.transform.position = transform.position;
			o.transform.rotation =transform.rotation;
			o.BroadcastMessage("CalculateGUID", SendMessageOptions.DontRequireReceiver);
			Destroy(gameObject);
		}
	}
}
