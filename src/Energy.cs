using UnityEngine;

/// <summary>
/// Shield energy of a ship: Health takes damage from it first (Absorb), and Shields shows hits only
/// while some is left. It refills at refillRate per second once refillDelay seconds have passed
/// since the last hit.
/// </summary>
public class Energy : MonoBehaviour {

	public float maxEnergy = 100f;
	public float refillRate = 10f;
	public float refillDelay = 2f;

	private float _energy;
	private float _lastHit;

	public float CurrentEnergy {
		get { return _energy; }
	}

	void OnEnable() {
		_energy = maxEnergy;
	}

	void Update() {
		if (Time.time >= _lastHit + refillDelay) {
			_energy = Mathf.MoveTowards(_energy, maxEnergy, refillRate * Time.deltaTime);
		}
	}

	/// <summary>
	/// Takes as much of amount as the energy holds and returns the rest, which gets through.
	/// </summary>
	public float Absorb(float amount) {
		float taken = Mathf.Min(amount, _energy);
		_energy -= taken;
		_lastHit = Time.time;
		return amount - taken;
	}
}
