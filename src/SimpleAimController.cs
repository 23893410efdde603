/*
 * Aim controller whose target is the Base assigned in the inspector.
 */
using UnityEngine;

public class SimpleAimController : AimController {
	public Base target;
	
	public override Base Target{ get { return target; } }
}
