/*
 * Holds a list of GameObjects set in the inspector and has no behaviour of its own.
 */
using UnityEngine;

public class MeshesToCombine : MonoBehaviour {
	
	public GameObject[] toCombine;
	
}
