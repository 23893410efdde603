/*
 * Keeps this object inactive when QualityManager lacks minQuality. The check runs on Start and on
 * each enable, and again on every quality-change notification, which can also reactivate the
 * object.
 */
using UnityEngine;

public class DisableBelowQuality : MonoBehaviour
{
    public QualityManager.QualityLevel minQuality;

    GameObject _gameObject;

    void Awake()
    {
        _gameObject = gameObject;
        NotificationManager.Instance.AddListener(new OnNotificationDelegate(OnQualityChange), NotificationType.OnQualityChange);
    }

    void Start()
    {
        // OnEnable calls this method as well, so the check repeats on every activation.
        if(!_gameObject.activeInHierarchy) return;

        if(!QualityManager.HasLevel(minQuality))
        {
            _gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        Start();
    }

    void OnDestroy()
    {
        NotificationManager.Instance.RemoveListener(new OnNotificationDelegate(OnQualityChange));
    }

    void OnQualityChange(Notification note)
    {
        _gameObject.SetActive(QualityManager.HasLevel(minQuality));
    }
}
