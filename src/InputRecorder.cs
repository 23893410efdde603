/*
 * Declares a Manager of its own type and adds no members.
 */
using UnityEngine;

public class InputRecorder : Manager<InputRecorder> {
	
}
