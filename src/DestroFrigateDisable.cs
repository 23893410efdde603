/*
 * Offers one public method that deactivates this component's game object.
 */
using UnityEngine;

public class DestroFrigateDisable : MonoBehaviour {

	public void Disable()
	{
		gameObject.SetActive(false);
	}

}
