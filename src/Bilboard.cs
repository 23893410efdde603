/*
 * Turns this object every frame to look at the current camera, and follows camera switches
 * announced through NotificationManager. The up vector is fixed once in Awake, as either the
 * parent's up or world up.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Bilboard : MonoBehaviour
{
    Transform _transform;
    Transform _cameraTransform;

    Vector3 _up;

    public bool useParentUp;

    void Awake()
    {
        _transform = transform;
        _cameraTransform = Camera.main.transform;
        NotificationManager.Instance.AddListener(new OnNotificationDelegate(OnCameraChange), NotificationType.OnCameraChange);

        _up = useParentUp ? _transform.parent.up : Vector3.up;
    }

    void OnDestroy()
    {
        if(NotificationManager.HasInstance)
        {
            NotificationManager.Instance.RemoveListener(new OnNotificationDelegate(OnCameraChange));
        }
    }

    void OnCameraChange(Notification note)
    {
        // The notification's UserInfo must be the new camera's GameObject.
        _cameraTransform = (note.UserInfo as GameObject).transform;
    }

    void Update()
    {
        _transform.LookAt(_cameraTransform, _up);
    }
}
