using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the last checkpoint of the level. RegisterCheckpoint asks every registered ISavable to save
/// its state; when the same level is loaded again (a restart after death), the objects of the new
/// scene register themselves and get that state back once their Start has run. The manager outlives
/// level loads so that the checkpoint does.
/// </summary>
public class CheckpointManager : PersistentManager<CheckpointManager>, ISaveManager {

	private List<ISavable> _savables = new List<ISavable>();

	private Dictionary<string, object> _values = new Dictionary<string, object>();

	private string _checkpointLevel;

	private bool _restoring;

	protected override void Initialize() {
		DontDestroyOnLoad(gameObject);
	}

	public void Register(ISavable savable) {
		if (!_savables.Contains(savable)) _savables.Add(savable);
	}

	public void RegisterCheckpoint() {
		// The timeline's restore fires the checkpoint's own entry again: the values kept are not
		// overwritten, only the notification goes out.
		if (_restoring) {
			NotificationManager.Instance.SendNotification(NotificationType.OnCheckpointRegistered);
			return;
		}
		_values.Clear();
		DropDestroyed();
		foreach (ISavable savable in _savables.ToArray()) {
			savable.Save(this);
		}
		_checkpointLevel = Application.loadedLevelName;
		NotificationManager.Instance.SendNotification(NotificationType.OnCheckpointRegistered);
	}

	public void Restore() {
		_restoring = true;
		DropDestroyed();
		// Objectives that the timeline's restore starts again register during this loop and are
		// restored too.
		for (int i = 0; i < _savables.Count; i++) {
			_savables[i].Restore(this);
		}
		_restoring = false;
		NotificationManager.Instance.SendNotification(NotificationType.OnCheckpointRestored);
	}

	public void Clear() {
		_values.Clear();
		_checkpointLevel = null;
	}

	#region ISaveManager implementation
	public void SetValue(string key, object value) {
		_values[key] = value;
	}

	public bool HasKey(string key) {
		return _values.ContainsKey(key);
	}

	public object GetValue(string key) {
		return _values[key];
	}
	#endregion

	private void DropDestroyed() {
		_savables.RemoveAll(s => !(s as Object));
	}

	private void OnLevelWasLoaded(int level) {
		if (_checkpointLevel == Application.loadedLevelName) {
			StartCoroutine(RestoreAfterStart());
		} else {
			Clear();
		}
	}

	private IEnumerator RestoreAfterStart() {
		// The timeline registers in Start, which runs before the first Update of the new scene.
		yield return null;
		Restore();
	}
}
