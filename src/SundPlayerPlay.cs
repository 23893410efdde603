/*
 * Calls Play(true) on the referenced SoundPlayer on entry and finishes immediately.
 */
using UnityEngine;

[HutongGames.PlayMaker.ActionCategory(HutongGames.PlayMaker.ActionCategory.Audio)]
public class SundPlayerPlay : HutongGames.PlayMaker.FsmStateAction {

	public SoundPlayer soundPlayer;

	public override void OnEnter()
	{
		soundPlayer.Play (true);	
		Finish ();
	}
}
