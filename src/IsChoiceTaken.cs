/*
 * Asks the persistent GameStateManager whether a choice id is taken and sends takenEvent or
 * notTakenEvent, then finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

/// Tests if given choice is taken.
[ActionCategory ("Railgun")]
[HutongGames.PlayMaker.Tooltip("Tests if given choice is taken.")]	
public class IsChoiceTaken : FsmStateAction
{
	/// <summary>
	/// Id of the choice
	/// </summary>
	[HutongGames.PlayMaker.Tooltip("Id of the choice")]
	[RequiredField]
	public FsmString choiceId;
	
	public FsmEvent takenEvent;
	
	public FsmEvent notTakenEvent;
	
	public override void OnEnter()
	{
		if (PersistentManager<GameStateManager>.Instance.IsChoiceTaken(choiceId.Value))
		{
			// Either event may be left unset, in which case no transition is sent.
			if (takenEvent != null)
				Fsm.Event(takenEvent);
		}
		else
		{
			if (notTakenEvent != null)
				Fsm.Event(notTakenEvent);
		}
		
		Finish();
	}
	
	public override string ErrorCheck()
	{
		// Flags ids missing from the choice configuration; an empty string means the check passed.
		if (!PersistentManager<GameStateManager>.Instance.choiceConfiguration.ChoiceIds.Contains(choiceId.Value))
		{
			return "There is no such choice id";
		}
		
		return string.Empty;
	}
	
}
