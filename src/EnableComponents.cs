/*
 * Switches every listed behaviour on with Enable or off with Disable, in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnableComponents : MonoBehaviour
{
	public List<MonoBehaviour> behaviours;
	public void Enable()
	{
		foreach(MonoBehaviour behaviour in behaviours)
		{
			behaviour.enabled = true;
		}
	}
	public void Disable()
	{
		foreach(MonoBehaviour behaviour in behaviours)
		{
			behaviour.enabled = false;
		}
	}
}
