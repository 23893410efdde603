/*
 * Raises the object's local y by offset, a single time in Awake.
 */
using UnityEngine;

public class MoveGOOnAndroid : MonoBehaviour {
	
	public float offset = 18.0f;
	
	void Awake() {

		Vector3 newPosition = transform.localPosition;
		newPosition.y += offset;
		transform.localPosition = newPosition;
	}
}
