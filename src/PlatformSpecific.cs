/*
 * A component whose Awake and Start handlers do nothing.
 */
using UnityEngine;

public class PlatformSpecific : MonoBehaviour {

	void Awake() {
	}

	void Start() {
	}
}
