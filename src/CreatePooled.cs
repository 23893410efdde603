/*
 * Spawns a prefab through ObjectPoolManager, at spawnPoint's position and rotation when one is
 * set, stores the spawned object in storeResult and finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory(ActionCategory.GameObject)]
public class CreatePooled : FsmStateAction
{
	[HutongGames.PlayMaker.Tooltip("The prefab to instatinate")]
	[RequiredField]
	public FsmGameObject gameObject;
	
	public Transform spawnPoint;
	
	[UIHint(UIHint.Variable)]
	[RequiredField]
	public FsmGameObject storeResult;

	public FsmBool resetRigidbody;
	
	public override void OnEnter()
	{	
		Debug.Log("Obj is null");
		Debug.Log(gameObject.Value == null);
		if (spawnPoint != null)
		{
			storeResult.Value = ObjectPoolManager.CreatePooled(gameObject.Value, spawnPoint.position, spawnPoint.rotation);
		}
		else 
		{
			storeResult.Value = ObjectPoolManager.CreatePooled(gameObject.Value);
		}
		
		// Zeroes linear and angular velocity so a reused pooled object starts still; this path
		// needs the spawned object to carry a Rigidbody.
		if (resetRigidbody.Value)
		{
			Rigidbody rigidbody = storeResult.Value.GetComponent<Rigidbody>();
			
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
		
		Finish();
	}	
}
