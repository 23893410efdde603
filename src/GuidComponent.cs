using UnityEngine;

/// <summary>
/// Gives its object a save key that stays the same each time the level is built: the path of names
/// and sibling indices from the root, unless an id was set in the inspector.
/// </summary>
public class GuidComponent : MonoBehaviour {

	public string guid;

	public string Id {
		get {
			if (string.IsNullOrEmpty(guid)) CalculateGUID();
			return guid;
		}
	}

	protected virtual void Awake() {
		if (string.IsNullOrEmpty(guid)) CalculateGUID();
	}

	/// <summary>
	/// Also sent by LinkPrefab to objects it spawns, so a spawned copy gets its own key.
	/// </summary>
	public void CalculateGUID() {
		string path = string.Empty;
		for (Transform t = transform; t != null; t = t.parent) {
			int index = t.parent != null ? IndexInParent(t) : 0;
			path = "/" + t.name + "[" + index + "]" + path;
		}
		guid = path;
	}

	private static int IndexInParent(Transform t) {
		for (int i = 0; i < t.parent.childCount; i++) {
			if (t.parent.GetChild(i) == t) return i;
		}
		return 0;
	}
}
