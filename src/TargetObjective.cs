using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A type of objective that concerns one or more graphic objects across the level. Objects are specified by a tag.
/// Depending on children class objects defined in this class are finite = destroy type, or infinite = survive.
/// </summary>
public abstract class TargetObjective : Objective 
{	
	/// <summary>
	/// The target set by string tag.
	/// </summary>
	public string targetTag;
		
	/// <summary>
	/// List of the Health components added to Health script of objects that were associated befor with the target tag.
	/// </summary>
	private List<Health> _targets;
	
	protected TargetObjective ()
	{
	}
	
	protected List<Health> Targets
	{
		get{ return _targets;}
	}
	
	/// <summary>
	/// Rebuilds the target list from the objects tagged targetTag at call time; objects tagged
	/// later are not observed.
	/// </summary>
	public override void Init()
	{
		base.Init();
		
		// Find Health objects to observe for deaths
		_targets = new List<Health>();
		
		GameObject[] tagged = GameObject.FindGameObjectsWithTag(targetTag);
		
		foreach (GameObject target in tagged)
		{
			Health h = target.GetComponent<Health>();
			
			if (h)
			{
				// Keeps each Health once, so one death never counts twice.
				if (!_targets.Contains(h))
					_targets.Add (h);
			}		
		}
	}
}
