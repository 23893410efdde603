/*
 * Matches this camera's rotation and field of view to a target camera just before each cull. The
 * target starts as the main camera and is replaced whenever an OnCameraChange notification carries
 * a new camera object.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BackgroundCamera : MonoBehaviour
{
    private Transform _transform;
    private Transform _targetCamTransform;
    private Camera _targetCamera;
    private Camera _camera;

	private void Start()
	{
        Init();

        NotificationManager.Instance.AddListener(OnCameraChange, NotificationType.OnCameraChange);
	}

    void OnDestroy()
    {
        // The notification manager may already be gone during teardown, so it is checked before
        // unsubscribing.
        if(NotificationManager.HasInstance)
        {
            NotificationManager.Instance.RemoveListener(OnCameraChange);
        }
    }

    protected void Init()
    {
        _transform = transform;
        _targetCamera = Camera.main;
        _targetCamTransform = _targetCamera.transform;
        _camera = GetComponent<Camera>();
    }

    void OnPreCull()
    {
        if(_targetCamTransform != null)
        {
            _transform.rotation = _targetCamTransform.rotation;
            _camera.fieldOfView = _targetCamera.fieldOfView;
        }
    }

    void OnCameraChange(Notification note)
    {
        // UserInfo is cast straight to GameObject, so senders must pass the new camera's object.
        _targetCamera = ((GameObject)note.UserInfo).GetComponent<Camera>();
        _targetCamTransform = ((GameObject)note.UserInfo).transform;
    }
}
