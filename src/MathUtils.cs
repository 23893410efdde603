using UnityEngine;

/// <summary>
/// Quaternion maths for squad (spherical quadrangle) interpolation of spline rotations.
/// </summary>
public static class MathUtils {

	/// <summary>
	/// Squad from q1 to q2 with the control quaternions a and b that GetSquadIntermediate gives for
	/// q1 and q2: slerp(slerp(q1, q2, t), slerp(a, b, t), 2t(1 - t)).
	/// </summary>
	public static Quaternion GetQuatSquad(float t, Quaternion q1, Quaternion q2, Quaternion a, Quaternion b) {
		return Quaternion.Slerp(Quaternion.Slerp(q1, q2, t), Quaternion.Slerp(a, b, t), 2f * t * (1f - t));
	}

	/// <summary>
	/// The squad control quaternion at q1 between its neighbours q0 and q2:
	/// q1 * exp(-(log(q1^-1 q0) + log(q1^-1 q2)) / 4).
	/// </summary>
	public static Quaternion GetSquadIntermediate(Quaternion q0, Quaternion q1, Quaternion q2) {
		Quaternion inverse = Quaternion.Inverse(q1);
		return q1 * Exp((Log(inverse * q0) + Log(inverse * q2)) * -0.25f);
	}

	/// <summary>
	/// Logarithm of a unit quaternion as its vector part (axis times half the angle), taken on the
	/// short arc, so q and -q give the same result.
	/// </summary>
	private static Vector3 Log(Quaternion q) {
		Vector3 v = new Vector3(q.x, q.y, q.z) * Mathf.Sign(q.w);
		float sin = v.magnitude;
		return sin < 1e-6f ? Vector3.zero : v * (Mathf.Atan2(sin, Mathf.Abs(q.w)) / sin);
	}

	private static Quaternion Exp(Vector3 v) {
		float angle = v.magnitude;
		Vector3 axis = angle < 1e-6f ? Vector3.zero : v * (Mathf.Sin(angle) / angle);
		return new Quaternion(axis.x, axis.y, axis.z, Mathf.Cos(angle));
	}
}
