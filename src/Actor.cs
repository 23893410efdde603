using UnityEngine;

/// <summary>
/// Something in the level that can be aimed at. It counts as visible while its object is active and
/// its position is on the main camera's screen, in front of it.
/// </summary>
public class Actor : Base {

	public bool IsVisible() {
		Camera view = Camera.main;
		Vector3 point = view.WorldToScreenPoint(TransformCached.position);
		return gameObject.activeInHierarchy && point.z > 0f && point.x >= 0f && point.x <= view.pixelWidth && point.y >= 0f && point.y <= view.pixelHeight;
	}

	/// <summary>
	/// Takes the actor out of play without a death: its object is switched off, so it cannot be
	/// found or aimed at until it is switched on again.
	/// </summary>
	public void Disable() {
		gameObject.SetActive(false);
	}
}
