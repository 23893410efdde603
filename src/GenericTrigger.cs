/*
 * Relays trigger enter and exit events to configured targets by calling each receiver's named
 * method on its target through SendMessage.
 */
using UnityEngine;

public class GenericTrigger : MonoBehaviour
{
	[System.Serializable]
	public class Reciever
	{
		public GameObject target;
		public string OnTriggerEnter;		
		public string OnTriggerExit;	
	}
	
	public Reciever[] recievers;

	public void OnTriggerEnter(Collider other)
	{
		foreach(Reciever r in recievers)
		{
			if(r.target != null)
			{
				r.target.SendMessage(r.OnTriggerEnter);
			}
		}
	}

	public void OnTriggerExit(Collider other)
	{
		foreach(Reciever r in recievers)
		{
			// An empty exit name skips that receiver, so exit messages are optional.
			if(r.target != null && !string.IsNullOrEmpty(r.OnTriggerExit))
			{
				r.target.SendMessage(r.OnTriggerExit);
			}
		}
	}
}
