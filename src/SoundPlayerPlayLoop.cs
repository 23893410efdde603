/*
 * Starts the given clip looping on the referenced SoundPlayer and finishes at once, without
 * waiting for playback.
 */
using UnityEngine;

[HutongGames.PlayMaker.ActionCategory(HutongGames.PlayMaker.ActionCategory.Audio)]
public class SoundPlayerPlayLoop : HutongGames.PlayMaker.FsmStateAction {

	[HutongGames.PlayMaker.RequiredField]
	public SoundPlayer soundPlayer;

	[HutongGames.PlayMaker.RequiredField]
	public AudioClip audioClip;

	public override void OnEnter()
	{
		soundPlayer.PlayLoop(audioClip);
		Finish ();
	}
}
