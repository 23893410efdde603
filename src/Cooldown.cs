using UnityEngine;

/// <summary>
/// A weapon's cooldown: Enable starts it and it runs for duration seconds.
/// </summary>
public class Cooldown : MonoBehaviour {

	public float duration = 1f;

	private float _end;

	public bool Running {
		get { return Time.time < _end; }
	}

	public void Enable() {
		_end = Time.time + duration;
	}
}
