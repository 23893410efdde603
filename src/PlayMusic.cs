/*
 * Unmutes the shared Music source, then either crossfades to the clip over crossfadeTime or plays
 * it looping, and finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory ("Railgun")]
public class PlayMusic : FsmStateAction
{
	[RequiredField]
	public AudioClip clip;

	public bool crossfade;

	public float crossfadeTime;

	public override void OnEnter()
	{
		Music.Instance.Audio.mute = false;
		if (crossfade)
		{
			Music.Instance.CrossFade(clip, crossfadeTime);				
		}
		else 
		{
			Music.Instance.PlayLoop(clip);
		}

		Finish();
	}
}
