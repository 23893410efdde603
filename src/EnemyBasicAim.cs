/*
 * Aim controller targeting the Base on the Player-tagged object, found once in Awake.
 */
using UnityEngine;

public class EnemyBasicAim : AimController {
	private Base				_player;

	protected override void Awake(){
		base.Awake();

		GameObject p = GameObject.FindGameObjectWithTag( "Player" );
		_player		 = p.GetComponent<Base>();
	}

	public override Base Target{
		get { return _player; }
	}
}
