/*
 * Moves this object onto the current camera's position after each frame's updates, and takes the
 * new camera's transform from camera-change notifications.
 */
using UnityEngine;

public class BackgroundObjects : MonoBehaviour
{
    protected Transform _transform;
	protected Transform _cameraTransform;

    void Awake()
    {
        _transform = transform;

        _cameraTransform = Camera.main.transform;

        NotificationManager.Instance.AddListener(OnCameraChange, NotificationType.OnCameraChange);
    }

    void OnDestroy()
    {
        if(NotificationManager.HasInstance)
        {
            NotificationManager.Instance.RemoveListener(OnCameraChange);
        }
    }

    void OnCameraChange(Notification note)
    {
        _cameraTransform = ((GameObject)note.UserInfo).transform;
    }

    void LateUpdate()
	{
        // Only position is copied; rotation stays independent.
        _transform.position = _cameraTransform.position;
	}
}
