/*
 * Switches a group of child fighters on together and starts their spline movement, or switches
 * them off together.
 */
using UnityEngine;

public class FighterGroup : MonoBehaviour {
	private bool _enabled = false;
	

	// Use this for initialization
	void Start () {
	
	}
	
	public void Enable()
	{
		// _enabled stops a second Enable from restarting the spline follow.
		if(_enabled) return;
		
		foreach(Transform childTransform in transform)
		{
			childTransform.gameObject.SetActive(true);
		}
		
		GetComponent<SplinePathFollower>().FollowSpline();
		_enabled = true;
	}
	
	public void Disable()
	{
		// Enemies are collected before the children are deactivated, because
		// GetComponentsInChildren skips inactive objects by default.
		Enemy[] enemies = GetComponentsInChildren<Enemy>();
		
		foreach(Enemy e in enemies)
		{
			e.Disable();
		}
		
		foreach(Transform childTransform in transform)
		{
			childTransform.gameObject.SetActive(false);
		}
		
		_enabled = false;
	}
}
