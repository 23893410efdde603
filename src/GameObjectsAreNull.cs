/*
 * Counts null or destroyed entries in the array and sends areNull once the count reaches minCount,
 * otherwise notEnoughAreNull.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory((ActionCategory)27)]
[HutongGames.PlayMaker.Tooltip("Tests if a given number of GameObjects are null")]
public class GameObjectsAreNull : FsmStateAction
{
	public GameObject[] gameObjects;
	
	public FsmInt minCount;
	
	public FsmEvent areNull;
	public FsmEvent notEnoughAreNull;
	
	public override void OnEnter()
	{
		int numberNull = 0;
		foreach (GameObject go in gameObjects)
		{
			if (go == null)
				numberNull++;
		}
		// An empty array counts 0, so areNull fires only when minCount is 0 or less.
		if (numberNull >= minCount.Value)
		{
			Fsm.Event(areNull);
		}
		else
		{
			Fsm.Event (notEnoughAreNull);
		}
		
		Finish();
	}
}
