/*
 * Sways the player's parent transform back and forth around the Y axis while the state is active,
 * and eases it back to its starting rotation on exit; OnEnter never finishes, so the sway lasts
 * until the state exits.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory ("Railgun")]
public class CameraDrift : FsmStateAction
{

	[RequiredField]
	public FsmFloat speed;

	[RequiredField]
	public FsmFloat exitSpeed;

	[RequiredField]
	public FsmFloat angle;

	protected Transform _playerTransform;

	protected Holoville.HOTween.Tweener _tween;

	protected Quaternion _initialRotation;
	
	public override void OnEnter()
	{
		_playerTransform = GameObject.FindWithTag("Player").transform;
		_initialRotation = _playerTransform.parent.localRotation;
		
		// The speed value is passed as the tween duration in seconds; the rotation is relative, so
		// angle 20 swings between the start and 20 degrees past it, forever, and AutoKill false
		// keeps the tween alive until OnExit kills it.
		_tween = Holoville.HOTween.HOTween.To(_playerTransform.parent, speed.Value, new Holoville.HOTween.TweenParms()
			.Prop("localRotation", new Vector3(0, angle.Value, 0), true)
		    .Loops(-1, Holoville.HOTween.LoopType.Yoyo)
		    .Ease(Holoville.HOTween.EaseType.EaseInOutSine)
		    .AutoKill(false));
		
		_tween.Play ();
	}
	
	public override void OnExit()
	{
		_tween.Kill();
		
		if (_playerTransform)
		{
			Holoville.HOTween.HOTween.To(_playerTransform.parent, exitSpeed.Value, new Holoville.HOTween.TweenParms()
			                             .Prop("localRotation", _initialRotation)
			                             .Ease(Holoville.HOTween.EaseType.EaseInOutSine));
		}
	}
}
