/*
 * Gathers every Health under the given parents, listens for their deaths and finishes once enough
 * have died, then sends onDeathEvent; OnExit drops all the listeners so later deaths don't reach
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;

[HutongGames.PlayMaker.Tooltip("Waits for deaths of given Health objects")]
[ActionCategory("Health")]
public class WaitForMultipleDeaths : FsmStateAction
{

	[RequiredField]	
	public FsmGameObject[] parents;
	
	[RequiredField]
	[HutongGames.PlayMaker.Tooltip("Minium deaths to wait for")]
	public FsmInt minCount;
	
	public FsmBool all;
	
	public FsmEvent onDeathEvent;

	public FsmEvent noneFoundEvent;
	
	protected int _count;
	
	protected List<Health> _healths;

	public override void OnEnter()
	{
		_count = 0;
		
		_healths = new List<Health>();
		
		foreach (FsmGameObject parent in parents)
		{
			if (parent.Value != null)
				_healths.AddRange(parent.Value.GetComponentsInChildren<Health>());
		}
					
		foreach (Health h in _healths)
		{
			h.DeathEvent += OnDeath;				
		}

		if (_healths.Count < 1)
		{
			Fsm.Event(noneFoundEvent);
		}

		if (!FsmEvent.IsNullOrEmpty(onDeathEvent))
		{
			Finish ();
		}
	}
	
	public override void OnExit()
	{
		// _healths stays null if the state exits before any entry.
		if (_healths != null)
		{
			foreach (Health h in _healths)
			{
				h.DeathEvent -= OnDeath;				
			}
		}
	}
	
	protected void OnDeath()
	{
		_count++;
		// With all false and minCount 2, five healths finish on the second death; with all true,
		// on the fifth.
		if (_count >= (all.Value ? _healths.Count :  minCount.Value))
		{
			Finish();
			if (!FsmEvent.IsNullOrEmpty(onDeathEvent))
			{
				Fsm.Event(onDeathEvent);
			}
		}	
	}
}
