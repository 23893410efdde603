/*
 * Component with an empty enable handler and a private two-value state enum.
 */
using UnityEngine;

public class StarHorizonClient : MonoBehaviour {
	private enum EClientGameState {
		Active,
		Disactive
	}
	
	void OnEnable () {
	}
}
