/*
 * Tweens an NGUI widget's alpha to 1 or 0 over the given duration.
 */
using UnityEngine;
using Holoville.HOTween;
using HutongGames.PlayMaker;


[ActionCategory ("NGUI")]
public class FadeWidget : FsmStateAction
{
	[HutongGames.PlayMaker.Tooltip("Widget to fade")]
	[RequiredField]
	public UIWidget widget;
	
	[HutongGames.PlayMaker.Tooltip("Fade in? Fade out otherwise")]
	public bool fadeIn;
	
	[HutongGames.PlayMaker.Tooltip("Duration of effect")]
	public float duration;
	
	[HutongGames.PlayMaker.Tooltip("Wait for tween to end?")]
	public bool waitForComplete;

	public override void OnEnter()
	{
		// With waitForComplete set, finishing is left to the tween's completion callback;
		// otherwise the action finishes right away and the fade runs on by itself.
		HOTween.To(widget, duration, new TweenParms()
              .Prop("alpha", fadeIn ? 1f : 0f)
              .Ease(EaseType.EaseInOutSine)
		      .OnComplete(()=> { if (waitForComplete) Finish();} ));
			  
		if (!waitForComplete)
			Finish ();
	}

}
