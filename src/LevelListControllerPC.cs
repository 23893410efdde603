using UnityEngine;

/// <summary>
/// Sliding level strip: the MenuLevel children, one per level in LevelManager order, centred on
/// the shown level. It opens on the newest unlocked level. The strip's own hover marks the shown
/// level and is what lets the TV load button start it.
/// </summary>
public class LevelListControllerPC : MonoBehaviour {

	/// <summary>
	/// Layout read by MenuLevel: spacing, the extra gap around the centred level, the distance
	/// steps and the alpha and scale per step, and the tween time.
	/// </summary>
	[System.Serializable]
	public class Config {
		public Vector3 levelOffset;
		public Vector3 bonusOffset;
		public float alphaOffset;
		public float scaleOffset;
		public float[] alphaLevels;
		public Vector3[] scaleLevels;
		public float tweenersTime;
	}

	public Config config;

	private MenuLevel[] _levels;
	private int _current;
	private bool _selected;

	public LevelManager.LevelConfig CurrentShowedLevel {
		get { return PersistentManager<LevelManager>.Instance.GetLevelByIndex(_current); }
	}

	public bool Selected {
		get { return _selected; }
	}

	private void Awake() {
		_levels = GetComponentsInChildren<MenuLevel>();
	}

	private void Start() {
		InitMenuState();
	}

	/// <summary>
	/// Lays the strip out again, without tweens, on the newest unlocked level.
	/// </summary>
	public void InitMenuState() {
		string newest = PersistentManager<PersistentGameStateManager>.Instance.NewestUnlockedLevelName;
		_current = System.Array.FindIndex(PersistentManager<LevelManager>.Instance.levelConfig, l => l.level == newest);
		for (int i = 0; i < _levels.Length; i++) {
			_levels[i].Initialize(i, this);
			_levels[i].Init(_selected && i == _current, i, _current);
		}
	}

	public void SetHover(bool hover) {
		_selected = hover;
		_levels[_current].SetHover(hover);
	}

	/// <summary>
	/// Stops at the last level.
	/// </summary>
	public void slidePageNext() {
		if (_current < _levels.Length - 1) {
			Slide(_current + 1);
		}
	}

	public void slidePagePrev() {
		if (_current > 0) {
			Slide(_current - 1);
		}
	}

	private void Slide(int current) {
		_current = current;
		for (int i = 0; i < _levels.Length; i++) {
			_levels[i].Slide(_selected && i == _current, i, _current);
		}
	}
}
