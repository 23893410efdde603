/*
 * Each frame, turns this object so its forward axis follows its parent's forward direction and its
 * up axis leans along the camera-to-object direction. The camera starts as the main camera and is
 * replaced by the object sent with each camera-change notification.
 */
using UnityEngine;

public class LineBilboard : MonoBehaviour {
	private Transform _transform;
	private Transform _cameraTransform;

	private void Awake() {
		_transform = transform;
		_cameraTransform = Camera.main.transform;

		NotificationManager.Instance.AddListener(OnCameraChange, NotificationType.OnCameraChange);
	}

	private void Start() {
		rotate();
	}

	private void OnDestroy() {
		if(NotificationManager.HasInstance) {
			NotificationManager.Instance.RemoveListener(OnCameraChange);
		}
	}

	private void OnCameraChange(Notification note) {
		_cameraTransform = (note.UserInfo as GameObject).transform;
	}

	/// <summary>
	/// Re-running Start on enable corrects the orientation before the next Update.
	/// </summary>
	private void OnEnable() {
		Start();
	}

	private void Update() {
		rotate();
	}

	protected void rotate() {
		var parent = _transform.parent;
		
		_transform.LookAt(parent.forward + parent.position, _transform.position - _cameraTransform.position);
	}
}
