using UnityEngine;

/// <summary>
/// Moves its object straight forward at speed. A mine drifts this way until its MineRadar switches
/// the motor off and homes in itself.
/// </summary>
public class BasicMotor : MonoBehaviour {

	public float speed;

	void Update() {
		transform.position += transform.forward * speed * Time.deltaTime;
	}
}
