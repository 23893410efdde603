/*
 * Holds an offset value; its Awake performs no work.
 */
using UnityEngine;

public class MoveOnIos : MonoBehaviour {
	
	public float offset = 18.0f;

	void Awake() {
	}
}
