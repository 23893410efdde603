/*
 * Switches the target GameObject on or off; both methods do nothing when target is unset.
 */
using UnityEngine;

public class ActivateObject : MonoBehaviour {


	public GameObject target;

	
	public void Enable()
	{
		if (target) 
		{
			target.SetActive(true);
		}
	}
	
	public void Disable()
	{

		if (target) 
		{
			target.SetActive(false);
		}

	}
}
