/*
 * Poses an object at frame 0 of a named Animation clip without leaving it playing; an absent
 * target, empty name, missing component or missing clip just finishes, the last two with a
 * warning.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[HutongGames.PlayMaker.Tooltip("Resets the animated values to frame 0 of given animation.")]
[ActionCategory(ActionCategory.Animation)]
public class ResetAnimation : FsmStateAction
{
	[CheckForComponent(typeof(Animation))]
	[HutongGames.PlayMaker.Tooltip("Game Object to play the animation on.")]
	[RequiredField]
	public FsmOwnerDefault gameObject;

	[UIHint(UIHint.Animation)]
	[HutongGames.PlayMaker.Tooltip("The name of the animation to play.")]
	public FsmString animName;

	/// <summary>
	/// Clears both fields to null, the action's editor defaults.
	/// </summary>
	public override void Reset()
	{
		gameObject = null;
		animName = null;
	}

	public override void OnEnter()
	{
		DoPlayAnimation();
	}

	private void DoPlayAnimation()
	{
		GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);

		if (go == null || string.IsNullOrEmpty(animName.Value))
		{
			Finish();
			return;
		}

		var animation = go.GetComponent<Animation>();
		if (animation == null)
		{
			LogWarning("Missing animation component!");
			Finish();
			return;
		}

		var anim = animation[animName.Value];
		if(anim == null)
		{
			LogWarning("Missing animation: " + animName.Value);
			Finish();
			return;
		}

		// Rewind, Play and Sample apply the first frame's values at once; Stop then halts the
		// clip, leaving that pose.
		animation.Rewind(animName.Value);
		animation.Play(animName.Value, PlayMode.StopAll);
		animation.Sample();
		animation.Stop();

		Finish();
	}
}
