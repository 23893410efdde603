/*
 * Doubles exhaust speed and quarters trail time on every SingleExhaustParams at or below this
 * object; each call compounds on the last.
 */
using UnityEngine;

public class ExhaustSpeedSwitch : MonoBehaviour {

	public void MakeStiff()
	{
		SingleExhaustParams[] ps = GetComponentsInChildren<SingleExhaustParams>();
		
		foreach(SingleExhaustParams p in ps)
		{
			p.parameters.exhaustSpeed *= 2f;
			p.parameters.time *= 0.25f;
		}
	}
}
