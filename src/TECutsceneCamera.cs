/*
 * Component with empty Start and Update methods, so attaching it changes nothing.
 */
using UnityEngine;

public class TECutsceneCamera : MonoBehaviour 
{
    void Start() {
    }

    void Update() {
    }
}
