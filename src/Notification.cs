/// <summary>
/// What NotificationManager hands to its listeners: the type, and what the sender attached (a camera
/// change carries the new camera's GameObject).
/// </summary>
public class Notification {

	public NotificationType Type { get; private set; }

	public object UserInfo { get; private set; }

	public Notification() {}

	public Notification(NotificationType type) {
		Type = type;
	}

	public Notification(NotificationType type, object userInfo) {
		Type = type;
		UserInfo = userInfo;
	}
}
