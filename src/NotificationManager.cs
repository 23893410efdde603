using System.Collections.Generic;

/// <summary>
/// Sends each notification to the listeners added for its type, in the order they were added.
/// </summary>
public class NotificationManager : Manager<NotificationManager> {

	private Dictionary<NotificationType, List<OnNotificationDelegate>> _listeners = new Dictionary<NotificationType, List<OnNotificationDelegate>>();

	public void AddListener(OnNotificationDelegate listener, NotificationType type) {
		List<OnNotificationDelegate> list;
		if (!_listeners.TryGetValue(type, out list)) {
			list = new List<OnNotificationDelegate>();
			_listeners[type] = list;
		}
		if (!list.Contains(listener)) list.Add(listener);
	}

	/// <summary>
	/// Removes the listener from every type it was added for.
	/// </summary>
	public void RemoveListener(OnNotificationDelegate listener) {
		foreach (List<OnNotificationDelegate> list in _listeners.Values) {
			list.Remove(listener);
		}
	}

	public void RemoveListeners(params OnNotificationDelegate[] listeners) {
		foreach (OnNotificationDelegate listener in listeners) {
			RemoveListener(listener);
		}
	}

	public void SendNotification(NotificationType type) {
		SendNotification(new Notification(type));
	}

	public void SendNotification(NotificationType type, object userInfo) {
		SendNotification(new Notification(type, userInfo));
	}

	/// <summary>
	/// A listener may add or remove listeners while it runs; those changes count from the next send.
	/// </summary>
	public void SendNotification(Notification note) {
		List<OnNotificationDelegate> list;
		if (!_listeners.TryGetValue(note.Type, out list)) return;
		foreach (OnNotificationDelegate listener in list.ToArray()) {
			listener(note);
		}
	}
}
