using UnityEngine;

/// <summary>
/// A node of a SplinePath: the segment from this node to Next, a cubic Hermite curve through the
/// node positions with Catmull-Rom tangents, lasts Duration seconds. Rotations along the segment are
/// sampled SubRotationCount + 1 times (slots 0..count, slot count being where Next starts) and
/// SplinePath blends them with squad. Times are seconds into the segment, or with normalized set a
/// fraction of it.
/// </summary>
public class SplineNode : Base {

	public SplineNode next;

	public SplineNode previous;

	public SplinePath splinePath;

	/// <summary>
	/// Seconds from this node to the next; 0 takes the path's defaultNodeDuration.
	/// </summary>
	public float duration;

	private Vector3 _tangent;

	private Quaternion[] _subrotations;

	public virtual SplineNode Next {
		get { return next; }
	}

	public bool HasNext {
		get { return Next != null; }
	}

	public bool HasPrevious {
		get { return previous != null; }
	}

	public Vector3 Position {
		get { return TransformCached.position; }
	}

	public Vector3 Tangent {
		get { return _tangent; }
	}

	/// <summary>
	/// The last node starts no segment, so it lasts 0 and the path's total time ends on it.
	/// </summary>
	public float Duration {
		get { return !HasNext ? 0f : duration > 0f ? duration : splinePath.defaultNodeDuration; }
	}

	public int SubRotationCount {
		get { return _subrotations.Length - 1; }
	}

	/// <summary>
	/// Seconds of the path before this node, following the previous links.
	/// </summary>
	public float TimeAtPath() {
		float time = 0f;
		for (SplineNode node = previous; node != null; node = node.previous) {
			time += node.Duration;
		}
		return time;
	}

	public Vector3 GetPosition(float t, bool normalized) {
		return splinePath.GetPosition(this, Fraction(t, normalized));
	}

	public Quaternion GetRotation(float t, bool normalized) {
		return splinePath.GetRotation(this, Fraction(t, normalized));
	}

	/// <summary>
	/// The position time seconds after this node, further along the path when time passes the
	/// segment; past the end it stays on the last node.
	/// </summary>
	public Vector3 GetPositionAhead(float time) {
		return NodeAhead(ref time).GetPosition(time, false);
	}

	public Quaternion GetRotationAhead(float time) {
		return NodeAhead(ref time).GetRotation(time, false);
	}

	/// <summary>
	/// Slot index of this segment's samples; -1 and below reach back into the previous node's
	/// samples, and past the count into the next node's, as far as the path goes.
	/// </summary>
	public Quaternion GetSubrotation(int index) {
		if (index < 0 && HasPrevious) return previous.GetSubrotation(previous.SubRotationCount + index);
		if (index > SubRotationCount && HasNext) return Next.GetSubrotation(index - SubRotationCount);
		return _subrotations[Mathf.Clamp(index, 0, SubRotationCount)];
	}

	/// <summary>
	/// Samples the rotations along the segment, splinePath.subRotations + 1 of them. NODE mode
	/// turns from this node's rotation to the next node's; AUTO mode looks along the curve, with the
	/// up vector taken from the node rotations the same way.
	/// </summary>
	public void CalculateRotations() {
		_subrotations = new Quaternion[splinePath.subRotations + 1];
		for (int i = 0; i < _subrotations.Length; i++) {
			_subrotations[i] = Sample((float)i / splinePath.subRotations);
		}
	}

	/// <summary>
	/// Catmull-Rom: half the vector from the previous to the next node; an end node uses the one
	/// segment it has.
	/// </summary>
	public void CalculateTangent() {
		Vector3 before = HasPrevious ? previous.Position : Position;
		Vector3 after = HasNext ? Next.Position : Position;
		_tangent = (after - before) * (HasPrevious && HasNext ? 0.5f : 1f);
	}

	/// <summary>
	/// SplinePath.ReadNodes samples the rotations before it computes the tangents; once every
	/// tangent is known the samples that follow the curve (AUTO) are taken again.
	/// </summary>
	public void FixRotations() {
		if (splinePath.orientationMode == SplinePath.OrientationMode.AUTO) CalculateRotations();
	}

	private Quaternion Sample(float t) {
		Quaternion rotation = TransformCached.rotation;
		Vector3 direction = _tangent;
		if (HasNext) {
			rotation = Quaternion.Slerp(rotation, Next.TransformCached.rotation, t);
			// Derivative of the Hermite blend in SplinePath.GetPosition.
			float t2 = t * t;
			direction = (6f * t2 - 6f * t) * (Position - Next.Position) + (3f * t2 - 4f * t + 1f) * _tangent + (3f * t2 - 2f * t) * Next.Tangent;
		}
		if (splinePath.orientationMode == SplinePath.OrientationMode.NODE) return rotation;
		return Quaternion.LookRotation(direction, rotation * Vector3.up);
	}

	/// <summary>
	/// The last node has no segment, so it takes t as it is (its position and rotation do not
	/// change along it).
	/// </summary>
	private float Fraction(float t, bool normalized) {
		return normalized || !HasNext ? t : t / Duration;
	}

	private SplineNode NodeAhead(ref float time) {
		SplineNode node = this;
		while (node.HasNext && time > node.Duration) {
			time -= node.Duration;
			node = node.Next;
		}
		return node;
	}
}
