/*
 * Abstract aim source with a target and a TargetChanged event; the empty default delegate lets the
 * event fire with no subscribers.
 */
using UnityEngine;

public abstract class AimController : Base {
	public delegate void TargetChangedHandler( bool hasTarget );
	public event TargetChangedHandler TargetChanged = delegate{};

	public abstract Base Target{ get; }

	protected virtual void RaiseTargetChanged( bool hasTarget ){
		TargetChanged( hasTarget );
	}
}
