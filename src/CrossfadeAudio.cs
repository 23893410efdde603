using UnityEngine;

/// <summary>
/// Cross fades to target clip in given time.
/// </summary>
[HutongGames.PlayMaker.ActionCategory(HutongGames.PlayMaker.ActionCategory.Audio)]
public class CrossfadeAudio : HutongGames.PlayMaker.FsmStateAction
{
	/// <summary>
	///  Parameter that references SoundPlayer object.
	/// </summary>
	[HutongGames.PlayMaker.RequiredField]
	public SoundPlayer soundPlayer;
		
	/// <summary>
	/// Amount of time to fade.
	/// </summary>
	[HutongGames.PlayMaker.RequiredField]
	public HutongGames.PlayMaker.FsmFloat fadeTime;
	
	/// <summary>
	/// Clip to crossfade to.
	/// </summary>
	[HutongGames.PlayMaker.RequiredField]	
	public AudioClip toClip;
	
	public override void OnEnter()
	{
		// Ends the state right away; the crossfade continues inside SoundPlayer.
		soundPlayer.CrossFade(toClip, fadeTime.Value);
		Finish ();
	}
}
