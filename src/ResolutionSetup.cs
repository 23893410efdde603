using UnityEngine;

/// <summary>
/// Scales pixel sizes tuned on a screen of referenceHeight to the screen in use.
/// </summary>
public class ResolutionSetup : PersistentManager<ResolutionSetup> {

	public float referenceHeight = 768f;

	/// <summary>
	/// 1 on a screen referenceHeight pixels high, 2 on one twice as high.
	/// </summary>
	public float ResolutionMultiplier {
		get { return Screen.height / referenceHeight; }
	}
}
