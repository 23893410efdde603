/*
 * Holds an offset value; its Awake performs no work.
 */
using UnityEngine;

public class MoveOnStandalone : MonoBehaviour {

    public float offset = 18f;

    void Awake() {

    }
}
